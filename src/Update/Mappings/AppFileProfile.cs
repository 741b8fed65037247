/*
 * Maps application files and their integer keys between the app_files row and the AppFile model
 * from the GallaTor update domain. The key profile wraps Id as an AppFileId and unwraps it again.
 * The entity profile reads through BuildDataModel. It writes by copying path, name, extension,
 * modification date, size and hash, then the tracking fields.
 */
using Lordaren.InfraElevage.Update.Entities;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="AppFileEntityKey"/> et <see cref="AppFileId"/>.
/// </summary>
public sealed class AppFileEntityKeyProfile : MappingProfile<AppFileEntityKey, AppFileId>
{
    public AppFileEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override AppFileId ProcessMap(IMapper mapper, AppFileEntityKey src)
    {
        return new AppFileId(src.Id);
    }

    protected override AppFileEntityKey ProcessMapBack(IMapper mapper, AppFileId src)
    {
        return new AppFileEntityKey
        {
            Id = src.AfId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="AppFileEntity"/> et <see cref="AppFile"/> en incluant les champs
/// de suivi. (<see cref="BaseUpdateTrackingMappingProfile{TEntity,TDataModel}"/>)
/// </summary>
public sealed class AppFileEntityProfile : BaseUpdateTrackingMappingProfile<AppFileEntity, AppFile>
{
    public AppFileEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override AppFile ProcessMap(IMapper mapper, AppFileEntity src)
    {
        return BuildDataModel<AppFileId, AppFile>(src);
    }

    protected override AppFileEntity ProcessMapBack(IMapper mapper, AppFile src)
    {
        // A file model with a null Id maps to Id 0.
        int id = 0;
        if (src.Id != null)
        {
            id = src.Id.AfId;
        }

        AppFileEntity entityKey = new AppFileEntity
        {
            Id = id,
            CheminRelatif = src.CheminRelatif,
            NomFichier = src.NomFichier,
            Extension = src.Extension,
            DateModif = src.DateModif,
            Taille = src.Taille,
            Hash = src.Hash
        };

        // Applied after the initializer, which sets none of UMaj, DMaj, UCre or DCre itself.
        InternalMapUpdateTrackingFields(src, entityKey);

        return entityKey;
    }
}
