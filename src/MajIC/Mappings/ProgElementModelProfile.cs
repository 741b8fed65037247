/*
 * Converts programme-element models to entities and back. The forward direction is left entirely
 * to the base BuildEntity helper. The reverse splits the composite key into its two plain numbers.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgElementModelProfile : BaseUpdateTrackingMappingProfile<ProgElementModel, ProgElement>
{
    public ProgElementModelProfile() : base(ProfileMode.Bidirectional) { }
    protected override ProgElement InternalMap(ProgElementModel src) => BuildEntity<ProgElementId, ProgElement>(src);
    protected override ProgElementModel InternalMapBack(ProgElement src)
    {
        var result = new ProgElementModel
                     {
                         ProgrammeId = src.Id.ProgId.PId,
                         ElementId = src.Id.ElemId.EId
                     };
        // Tracking fields go onto the model built above, after the key.
        InternalMapUpdateTrackingFields(src, result);
        return result;
    }
}
