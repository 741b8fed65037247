using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Integer key of an SQL step.
/// </summary>
public class InstructionEntityKey : IEntityKey
{
    public int Id { get; set; }
}
