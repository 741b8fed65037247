/*
 * Converts a programme model key to its ProgrammeId and back by wrapping or unwrapping the single
 * number each holds.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgrammeModelKeyProfile : MappingProfile<ProgrammeModelKey, ProgrammeId>
{
    public ProgrammeModelKeyProfile() : base(ProfileMode.Bidirectional) { }
    protected override ProgrammeId InternalMap(ProgrammeModelKey src) => new(src.Id);
    protected override ProgrammeModelKey InternalMapBack(ProgrammeId src) => new() { Id = src.PId };
}
