using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Programme key is a string, unlike the integer keys of the other refresh records.
/// </summary>
public class ProgrammeEntityKey : IEntityKey
{
    public string? Id { get; set; }
}
