using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Clé primaire de l'entité <see cref="ProgrammeEntity"/>
/// </summary>
public class ProgrammeEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of a programme.
    /// </summary>
    public int Id { get; set; }
}
