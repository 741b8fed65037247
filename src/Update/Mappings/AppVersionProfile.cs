/*
 * Maps application versions and their integer keys between the app_versions row and the AppVersion
 * model from the GallaTor update domain, in both directions. Reading delegates to BuildDataModel
 * with AppVersionId. Writing unwraps the version id and the application id and copies the version
 * string, release flag, publication date, availability and entry point. It then adds the tracking
 * fields.
 */
using Lordaren.InfraElevage.Update.Entities;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="AppVersionEntityKey"/> et <see cref="AppVersionId"/>.
/// </summary>
public sealed class AppVersionEntityKeyProfile : MappingProfile<AppVersionEntityKey, AppVersionId>
{
    public AppVersionEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override AppVersionId ProcessMap(IMapper mapper, AppVersionEntityKey src)
    {
        return new AppVersionId(src.Id);
    }

    protected override AppVersionEntityKey ProcessMapBack(IMapper mapper, AppVersionId src)
    {
        return new AppVersionEntityKey
        {
            Id = src.AvId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="AppVersionEntity"/> et <see cref="AppVersion"/> en incluant les champs
/// de suivi. (<see cref="BaseUpdateTrackingMappingProfile{TEntity,TDataModel}"/>)
/// </summary>
public sealed class AppVersionEntityProfile : BaseUpdateTrackingMappingProfile<AppVersionEntity, AppVersion>
{
    public AppVersionEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override AppVersion ProcessMap(IMapper mapper, AppVersionEntity src)
    {
        return BuildDataModel<AppVersionId, AppVersion>(src);
    }

    protected override AppVersionEntity ProcessMapBack(IMapper mapper, AppVersion src)
    {
        // A version model with a null Id maps to Id 0.
        int id = 0;
        if (src.Id != null)
        {
            id = src.Id.AvId;
        }

        // The owning application's id gets the same null guard as the row's own id. A version with
        // no ApplicationId is written with ApplicationId 0, so neither unwrap can throw.
        int appId = 0;
        if (src.ApplicationId != null)
        {
            appId = src.ApplicationId.AppId;
        }

        AppVersionEntity entityKey = new AppVersionEntity
        {
            Id = id,
            ApplicationId = appId,
            Version = src.Version,
            IsRelease = src.IsRelease,
            PublicationDate = src.PublicationDate,
            IsAvailable = src.IsAvailable,
            EntryPoint = src.EntryPoint
        };

        // Runs last, on the fully built row, so the tracking fields go onto the object that is
        // returned.
        InternalMapUpdateTrackingFields(src, entityKey);

        return entityKey;
    }
}
