using GallaTor.Domain.Entities;
using GallaTor.Mapping;

using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Mappings;

// <!-- ========= Classes ========= -->

/// <summary> Le profil de mapping du modèle <see cref="JobModelKey"/>.</summary>
public sealed class JobModelKeyProfile : MappingProfile<JobModelKey, JobId>
{
    /// <inheritdoc/>
    /// <remarks>Construction standard du profil de mapping.</remarks>
    public JobModelKeyProfile()
        : base(ProfileMode.Standard)
    {
    }

    /// <inheritdoc/>
    /// <remarks>Propriétés identiques, pas de transformation spéciale.</remarks>
    protected override JobId InternalMap(JobModelKey src) => new(src.Id);

    /// <inheritdoc/>
    /// <remarks>Propriétés identiques, pas de transformation spéciale.</remarks>
    protected override JobModelKey InternalMapBack(JobId src) => new()
    {
        Id = src.JId
    };
}

/// <summary> Le profil de mapping du modèle <see cref="JobModel"/>.</summary>
public sealed class JobModelProfile : MappingProfile<JobModel, Job>
{
    /// <inheritdoc/>
    /// <remarks>Construction standard du profil de mapping.</remarks>
    public JobModelProfile()
        : base(ProfileMode.Standard)
    {
    }

    /// <inheritdoc/>
    /// <remarks>Propriétés identiques, pas de transformation spéciale.</remarks>
    protected override Job InternalMap(JobModel src) => BuildEntity<JobId, Job>(src);

    /// <inheritdoc/>
    /// <remarks>
    /// Propriétés identiques, pas de transformation spéciale (sauf le résultat 
    /// nullable transtypé depuis l'énumération <see cref="JobResultCode"/> et l'identifiant de 
    /// client coureur nullable <see cref="JobRunnerId"/>).
    /// </remarks>
    protected override JobModel InternalMapBack(Job src)
    {
        // A Job with no Id yet maps to Guid.Empty, so a model can still be built for a job that
        // has no key.
        var guid = Guid.Empty;
        if (src.Id is not null)
        {
            guid = src.Id.JId;
        }

        // ResultCode is stored as the integer value of the JobResultCode enum. A null result stays
        // null, which is what the status queries rely on to tell running jobs from finished ones.
        var model = new JobModel
        {
            Id = guid,
            JobTypeId = src.JobTypeId.JtId,
            UserCreation = src.UserCreation.UsrId,
            DtCreation = src.DtCreation,
            LogLevel = src.LogLevel,
            Options = src.Options,
            MailIfSuccess = src.MailIfSuccess,
            MailIfFailure = src.MailIfFailure,
            StartTime = src.StartTime,
            StartRunnerId = null,
            EndTime = src.EndTime,
            ResultCode = (int?)src.ResultCode,
            ResultMessage = src.ResultMessage
        };

        // StartRunnerId starts as null and is copied only when the job has been claimed by a
        // runner.
        if (src.StartRunnerId is not null)
        {
            model.StartRunnerId = src.StartRunnerId.Id;
        }

        return model;
    }
}
