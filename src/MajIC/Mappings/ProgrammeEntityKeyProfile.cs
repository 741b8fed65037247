using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.MajIC.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="ProgrammeEntityKey"/> et <see cref="ProgrammeId"/>
/// </summary>
public sealed class ProgrammeEntityKeyProfile : MappingProfile<ProgrammeEntityKey, ProgrammeId>
{
    public ProgrammeEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override ProgrammeId ProcessMap(IMapper mapper, ProgrammeEntityKey src)
    {
        // The key's string Id is wrapped unchanged in the strong id.
        return new ProgrammeId(src.Id);
    }

    protected override ProgrammeEntityKey ProcessMapBack(IMapper mapper, ProgrammeId src)
    {
        // Only the identifier is carried back.
        return new ProgrammeEntityKey
        {
            Id = src.PId
        };
    }
}
