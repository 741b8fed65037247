/*
 * Converts between the AppVersionModelKey database key, a plain int Id, and the AppVersionId
 * strong identifier, in both directions.
 */
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Update.Models;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <inheritdoc cref="MappingProfile{ModelKey, EntityId}"/>
public sealed class AppVersionModelKeyProfile : MappingProfile<AppVersionModelKey, AppVersionId>
{
    /// <summary>
    /// TwoWay is the mode that calls for both overrides below.
    /// </summary>
    public AppVersionModelKeyProfile() : base(ProfileMode.TwoWay)
    {
        // Do noting
    }

    protected override AppVersionId InternalMap(AppVersionModelKey src)
    {
        return new AppVersionId(src.Id);
    }

    protected override AppVersionModelKey InternalMapBack(AppVersionId src)
    {
        return new AppVersionModelKey { Id = src.AvId };
    }
}
