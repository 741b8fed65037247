/*
 * Maps AppFileModel rows to AppFile entities through the base BuildEntity, and maps entities back
 * by copying each field and the update-tracking columns.
 */
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Update.Models;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <inheritdoc cref="BaseUpdateTrackingMappingProfile{TModel, TEntity}"/>
public sealed class AppFileModelProfile : BaseUpdateTrackingMappingProfile<AppFileModel, AppFile>
{
    public AppFileModelProfile() : base(ProfileMode.TwoWay)
    {
        // Do noting
    }

    protected override AppFile InternalMap(AppFileModel src)
    {
        return BuildEntity<AppFileId, AppFile>(src);
    }

    protected override AppFileModel InternalMapBack(AppFile src)
    {
        // An entity not yet stored has a null Id and maps to 0.
        var id = 0;
        if (src.Id != null)
        {
            id = src.Id.AfId;
        }

        // AppVersionId is not set here and stays 0; InsertGetKeyAsync assigns it after mapping.
        var dbModel = new AppFileModel
        {
            Id = id,
            CheminRelatif = src.CheminRelatif,
            NomFichier = src.NomFichier,
            Extension = src.Extension,
            DateModif = src.DateModif,
            Taille = src.Taille,
            Hash = src.Hash
        };

        InternalMapUpdateTrackingFields(src, dbModel);

        return dbModel;
    }
}
