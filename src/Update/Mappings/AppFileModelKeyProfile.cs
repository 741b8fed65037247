/*
 * Converts between the AppFileModelKey database key, a plain int Id, and the AppFileId strong
 * identifier, in both directions.
 */
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Update.Models;

namespace Lordaren.InfraElevage.Update.Mappings;

/// <inheritdoc cref="MappingProfile{ModelKey, EntityId}"/>
public sealed class AppFileModelKeyProfile : MappingProfile<AppFileModelKey, AppFileId>
{
    /// <summary>
    /// TwoWay is the mode that calls for both overrides below.
    /// </summary>
    public AppFileModelKeyProfile() : base(ProfileMode.TwoWay)
    {
        // Do noting
    }

    protected override AppFileId InternalMap(AppFileModelKey src)
    {
        return new AppFileId(src.Id);
    }

    protected override AppFileModelKey InternalMapBack(AppFileId src)
    {
        return new AppFileModelKey { Id = src.AfId };
    }
}
