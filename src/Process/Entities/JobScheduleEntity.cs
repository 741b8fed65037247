/*
 * Row of a job schedule: an active flag, the job type, log level, options and mail addresses it
 * carries, six timing strings and a description. It also has the UMaj, DMaj, UCre and DCre
 * tracking fields required by IUpdateTrackingEntity.
 */
using GallaTor.Domain.Entities;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'job_schedules'.
/// <see cref="IUpdateTrackingEntity"/>
/// </summary>
public class JobScheduleEntity : JobScheduleEntityKey, IEntity, IUpdateTrackingEntity
{
    public bool Active { get; set; }

    public int JobTypeId { get; set; }

    public LogLevel LogLevel { get; set; }

    public string? Options { get; set; }

    public string? MailIfSuccess { get; set; }

    public string? MailIfFailure { get; set; }

    /// <summary>
    /// The six Cron* strings, one per field from second to day of week, are non-nullable in type.
    /// They still hold null until assigned, because default! only silences the compiler.
    /// </summary>
    public string CronSecond { get; set; } = default!;

    public string CronMinute { get; set; } = default!;

    public string CronHour { get; set; } = default!;

    public string CronDayOfMonth { get; set; } = default!;

    public string CronMonth { get; set; } = default!;

    public string CronDayOfWeek { get; set; } = default!;

    public string? Description { get; set; }

    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
