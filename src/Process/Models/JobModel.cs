using GallaTor.Core.Identifiers;
using GallaTor.Domain.Models;

using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Models;

// <!-- ========= Class ========= -->

/// <summary> Le modèle de base des élements de la classe <see cref="Entities.Job"/>.</summary>
public class JobModel : JobModelKey, IModel
{
    /// <see cref="Entities.Job.JobTypeId"/>
    public int JobTypeId { get; set; }

    /// <see cref="Entities.Job.UserCreation"/>
    public int UserCreation { get; set; }

    /// <see cref="Entities.Job.DtCreation"/>
    public DateTimeOffset DtCreation { get; set; }

    /// <see cref="Entities.Job.LogLevel"/>
    public LogLevel LogLevel { get; set; }

    /// <see cref="Entities.Job.Options"/>
    public string? Options { get; set; }

    /// <see cref="Entities.Job.MailIfSuccess"/>
    public string? MailIfSuccess { get; set; }

    /// <see cref="Entities.Job.MailIfFailure"/>
    public string? MailIfFailure { get; set; }

    /// <see cref="Entities.Job.StartTime"/>
    public DateTimeOffset? StartTime { get; set; }

    /// <see cref="Entities.Job.StartRunnerId"/>
    public Guid? StartRunnerId { get; set; }

    /// <see cref="Entities.Job.EndTime"/>
    public DateTimeOffset? EndTime { get; set; }

    /// <see cref="Entities.Job.ResultCode"/>
    public int? ResultCode { get; set; }

    /// <see cref="Entities.Job.ResultMessage"/>
    public string? ResultMessage { get; set; }
}

/// <summary> Le modèle de clé des élements de la classe <see cref="Entities.Job"/>.</summary>
public class JobModelKey : IModelKey
{
    /// <inheritdoc cref="GallaTor.Domain.Models.IModelKey.Id"/>
    /// <remarks>Type de la propriété <see cref="GallaTor.Core.Identifiers.GuidId"/>.</remarks>
    public Guid Id { get; set; }
}
