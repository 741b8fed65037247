using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Clé primaire de l'entité <see cref="JobScheduleEntity"/>
/// </summary>
public class JobScheduleEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'job_schedules' table.
    /// </summary>
    public int Id { get; set; }
}
