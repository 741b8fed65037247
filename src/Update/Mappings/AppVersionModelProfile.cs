/*
 * Maps AppVersionModel rows to AppVersion entities through the base BuildEntity, and maps entities
 * back by copying each field and the update-tracking columns.
 */
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Update.Models;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <inheritdoc cref="BaseUpdateTrackingMappingProfile{TModel, TEntity}"/>
public sealed class AppVersionModelProfile : BaseUpdateTrackingMappingProfile<AppVersionModel, AppVersion>
{
    public AppVersionModelProfile() : base(ProfileMode.TwoWay)
    {
        // Do noting
    }

    protected override AppVersion InternalMap(AppVersionModel src)
    {
        return BuildEntity<AppVersionId, AppVersion>(src);
    }

    protected override AppVersionModel InternalMapBack(AppVersion src)
    {
        // A version not yet stored has a null Id and maps to 0.
        var id = 0;
        if (src.Id != null)
        {
            id = src.Id.AvId;
        }

        // Likewise a null ApplicationId becomes 0, so the model always holds an int for the
        // column.
        var appId = 0;
        if (src.ApplicationId != null)
        {
            appId = src.ApplicationId.AppId;
        }

        var dbModel = new AppVersionModel
        {
            Id = id,
            ApplicationId = appId,
            Version = src.Version,
            IsRelease = src.IsRelease,
            PublicationDate = src.PublicationDate,
            IsAvailable = src.IsAvailable
        };

        InternalMapUpdateTrackingFields(src, dbModel);

        return dbModel;
    }
}
