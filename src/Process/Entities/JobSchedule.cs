/*
 * Holds a schedule that creates jobs of one type: an active flag, the job settings copied into
 * each job, a cron expression split into six fields, a description and tracking fields.
 */
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Planification d'un type de job, par une expression cron en six parties.
/// </summary>
public class JobSchedule : IEntity, IUpdateTrackingEntity
{
    public JobScheduleId? Id { get; set; }
    /// <summary>
    /// A bool, so GetAllByActiveAsync can select schedules by this flag.
    /// </summary>
    public bool Active { get; set; }
    public JobTypeId JobTypeId { get; set; } = null!;
    public LogLevel LogLevel { get; set; }
    public string? Options { get; set; }
    public string? MailIfSuccess { get; set; }
    public string? MailIfFailure { get; set; }
    /// <summary>
    /// The six cron fields, from second to day of week, each default to an empty string rather than
    /// null.
    /// </summary>
    public string CronSecond { get; set; } = string.Empty;
    public string CronMinute { get; set; } = string.Empty;
    public string CronHour { get; set; } = string.Empty;
    public string CronDayOfMonth { get; set; } = string.Empty;
    public string CronMonth { get; set; } = string.Empty;
    public string CronDayOfWeek { get; set; } = string.Empty;
    /// <summary>
    /// Description is non-null here, unlike JobType's nullable Description.
    /// </summary>
    public string Description { get; set; } = string.Empty;
    public int UMaj { get; set; }
    /// <summary>
    /// Tracking dates are DateTime, while Job uses DateTimeOffset.
    /// </summary>
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
