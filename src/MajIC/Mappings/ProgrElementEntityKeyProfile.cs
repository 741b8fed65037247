/*
 * Converts the programme and element composite key both ways. ProcessMap wraps each part in its
 * own strong id and joins them into a ProgElementId; ProcessMapBack reads PId and EId back into a
 * new key object.
 */
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgrElementEntityKeyProfile : MappingProfile<ProgElementEntityKey, StrongIds.ProgElementId>
{
    public ProgrElementEntityKeyProfile() : base() { }

    protected override StrongIds.ProgElementId ProcessMap(IMapper mapper, ProgElementEntityKey src)
    {
        // A null ProgrammeId on the entity is handed to the ProgrammeId constructor as it is.
        var progId = new StrongIds.ProgrammeId(src.ProgrammeId);
        var elementId = new StrongIds.ElementId(src.ElementId);
        var ret = new StrongIds.ProgElementId(progId, elementId);
        return ret;
    }

    protected override ProgElementEntityKey ProcessMapBack(IMapper mapper, StrongIds.ProgElementId src)
        => new ProgElementEntityKey { ProgrammeId = src.ProgId.PId, ElementId = src.ElemId.EId };
}
