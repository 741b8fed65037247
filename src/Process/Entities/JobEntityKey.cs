using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Description de l'identifiant d'un 'Job'.
/// </summary>
public class JobEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'jobs' table, a Guid rather than an int.
    /// </summary>
    public Guid Id { get; set; }
}
