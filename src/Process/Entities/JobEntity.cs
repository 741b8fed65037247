/*
 * Flat record of one job: its type, creator, creation time, log level, options and mail addresses.
 * It also holds nullable start, runner, end and result fields.
 */
using GallaTor.Domain.Entities;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'jobs'
/// </summary>
public class JobEntity : JobEntityKey, IEntity
{
    public int JobTypeId { get; set; }

    public int UserCreation { get; set; }

    public DateTimeOffset DtCreation { get; set; }

    public LogLevel LogLevel { get; set; }

    public string? Options { get; set; }

    public string? MailIfSuccess { get; set; }

    public string? MailIfFailure { get; set; }

    public DateTimeOffset? StartTime { get; set; }

    /// <summary>
    /// A raw Guid. JobEntityProfile fills it from the model's runner id object and leaves it null
    /// when that object is null.
    /// </summary>
    public Guid? StartRunnerId { get; set; }

    public DateTimeOffset? EndTime { get; set; }

    public int? ResultCode { get; set; }

    public string? ResultMessage { get; set; }
}
