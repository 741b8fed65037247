/*
 * Composite key pairing a string programme id with an integer element id.
 */
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

public class ProgElementEntityKey : IEntityKey
{
    public string? ProgrammeId { get; set; }
    public int ElementId { get; set; }
}
