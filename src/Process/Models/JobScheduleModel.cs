using GallaTor.Core.Identifiers;
using GallaTor.Domain.Models;

using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Models;

// <!-- ========= Class ========= -->

/// <summary> Le modèle de base des élements de la classe <see cref="Entities.JobSchedule"/>.</summary>
public class JobScheduleModel : JobScheduleModelKey, IModel, IUpdateTrackingModel
{
    /// <see cref="Entities.JobSchedule.Active"/>
    public bool Active { get; set; }

    /// <see cref="Entities.JobSchedule.JobTypeId"/>
    public int JobTypeId { get; set; }

    /// <see cref="Entities.JobSchedule.LogLevel"/>
    public LogLevel LogLevel { get; set; }

    /// <see cref="Entities.JobSchedule.Options"/>
    public string? Options { get; set; }

    /// <see cref="Entities.JobSchedule.MailIfSuccess"/>
    public string? MailIfSuccess { get; set; }

    /// <see cref="Entities.JobSchedule.MailIfFailure"/>
    public string? MailIfFailure { get; set; }

    /// <see cref="Entities.JobSchedule.CronSecond"/>
    public string CronSecond { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.CronMinute"/>
    public string CronMinute { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.CronHour"/>
    public string CronHour { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.CronDayOfMonth"/>
    public string CronDayOfMonth { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.CronMonth"/>
    public string CronMonth { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.CronDayOfWeek"/>
    public string CronDayOfWeek { get; set; } = string.Empty;

    /// <see cref="Entities.JobSchedule.Description"/>
    public string Description { get; set; } = string.Empty;

    /// <inheritdoc/>
    public int UMaj { get; set; }

    /// <inheritdoc/>
    public DateTime DMaj { get; set; }

    /// <inheritdoc/>
    public int UCre { get; set; }

    /// <inheritdoc/>
    public DateTime DCre { get; set; }
}

/// <summary> Le modèle de clé des élements de la classe <see cref="Entities.JobSchedule"/>.</summary>
public class JobScheduleModelKey : IModelKey
{
    /// <inheritdoc cref="GallaTor.Domain.Models.IModelKey.Id"/>
    public int Id { get; set; }
}
