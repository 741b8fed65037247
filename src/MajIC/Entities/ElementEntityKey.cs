using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Clé primaire de l'entité <see cref="ElementEntity"/>.
/// </summary>
public class ElementEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'import_ic_elements' table.
    /// </summary>
    public int Id { get; set; }
}
