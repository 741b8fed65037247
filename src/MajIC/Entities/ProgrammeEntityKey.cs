using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Clé primaire de l'entité <see cref="ProgrammeEntity"/>
/// </summary>
public class ProgrammeEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of a programme: a string code, unlike the integer keys of the other refresh records.
    /// </summary>
    public string? Id { get; set; }
}
