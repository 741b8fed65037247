using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Type de job ; une priorité basse passe en premier.
/// </summary>
public class JobType : IEntity
{
    public JobTypeId? Id { get; set; }
    public int Priority { get; set; }
    public string Name { get; set; } = string.Empty;
    public string? Description { get; set; }
}
