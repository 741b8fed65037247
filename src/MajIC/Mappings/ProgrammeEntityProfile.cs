/*
 * Converts between ProgrammeEntity and the Programme data model both ways. Entity to model goes
 * through the base class's BuildDataModel keyed by ProgrammeId; model to entity copies the id and
 * description, then the tracking fields.
 */
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgrammeEntityProfile : BaseUpdateTrackingMappingProfile<ProgrammeEntity, Programme>
{
    public ProgrammeEntityProfile() : base() { }

    protected override Programme ProcessMap(IMapper mapper, ProgrammeEntity src) => BuildDataModel<ProgrammeId, Programme>(src);

    /// <summary>
    /// Id is read with no null check, unlike TableEntityProfile, so the Programme must already
    /// carry an id.
    /// </summary>
    protected override ProgrammeEntity ProcessMapBack(IMapper mapper, Programme src)
    {
        var result = new ProgrammeEntity
        {
            Id = src.Id.PId,
            Description = src.Description
        };
        // Tracking fields are filled after the initializer, once the entity exists to receive
        // them.
        InternalMapUpdateTrackingFields(src, result);
        return result;
    }
}
