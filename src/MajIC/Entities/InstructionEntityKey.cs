using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Clé primaire de l'entité <see cref="InstructionEntity"/>.
/// </summary>
public class InstructionEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'import_ic_instructions' table.
    /// </summary>
    public int Id { get; set; }
}
