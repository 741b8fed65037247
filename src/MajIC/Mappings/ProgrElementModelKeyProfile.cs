/*
 * Converts a programme-element model key to its composite strong id and back, so either form can
 * serve as the key.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgrElementModelKeyProfile : MappingProfile<ProgElementModelKey, ProgElementId>
{
    public ProgrElementModelKeyProfile() : base(ProfileMode.Bidirectional) { }
    /// <summary>
    /// Each number gets its own id type before they are combined, e.g. {ProgrammeId=3, ElementId=7}
    /// becomes ProgElementId(ProgrammeId(3), ElementId(7)).
    /// </summary>
    protected override ProgElementId InternalMap(ProgElementModelKey src)
    {
        var progId = new ProgrammeId(src.ProgrammeId);
        var elemId = new ElementId(src.ElementId);
        return new ProgElementId(progId, elemId);
    }
    protected override ProgElementModelKey InternalMapBack(ProgElementId src)
        => new()
           {
               ProgrammeId = src.ProgId.PId,
               ElementId = src.ElemId.EId
           };
}
