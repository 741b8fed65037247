using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'job_types'.
/// </summary>
public class JobTypeEntity : JobTypeEntityKey, IEntity
{
    /// <summary>
    /// Priority of jobs of this type.
    /// </summary>
    public int Priority { get; set; }

    public string Name { get; set; } = default!;

    public string? Description { get; set; }
}
