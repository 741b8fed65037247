using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Description de l'identifiant d'un 'JobType'.
/// </summary>
public class JobTypeEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'job_types' table.
    /// </summary>
    public int Id { get; set; }
}
