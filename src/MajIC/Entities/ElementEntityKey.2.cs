using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Integer key of an element.
/// </summary>
public class ElementEntityKey : IEntityKey
{
    public int Id { get; set; }
}
