/*
 * Holds one job: its type, creator, creation time, log level, options, mail recipients, and start
 * and end data with the result.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Job en attente, en cours ou terminé.
/// </summary>
public class Job : IEntity
{
    public JobId? Id { get; set; }
    public JobTypeId JobTypeId { get; set; } = null!;
    /// <summary>
    /// The creator is a typed UserId, unlike the int user fields of the tracked entities.
    /// </summary>
    public UserId UserCreation { get; set; } = null!;
    public DateTimeOffset DtCreation { get; set; }
    /// <summary>
    /// Microsoft.Extensions.Logging's LogLevel, stored on the job.
    /// </summary>
    public LogLevel LogLevel { get; set; }
    public string? Options { get; set; }
    public string? MailIfSuccess { get; set; }
    public string? MailIfFailure { get; set; }
    /// <summary>
    /// StartTime, StartRunnerId, EndTime, ResultCode and ResultMessage are all nullable, so a job
    /// can exist without start or end data.
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }
    public JobRunnerId? StartRunnerId { get; set; }
    public DateTimeOffset? EndTime { get; set; }
    /// <summary>
    /// JobResultCode has four values: Success, Failed, Aborted and Canceled.
    /// </summary>
    public JobResultCode? ResultCode { get; set; }
    public string? ResultMessage { get; set; }
}
