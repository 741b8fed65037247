/*
 * Maps jobs and their Guid keys between the jobs row and the Job model, in both directions.
 * JobEntityProfile derives from plain MappingProfile, so unlike the update-tracked profiles it
 * copies no tracking fields. Reading delegates to BuildDataModel with JobId as the key type.
 * Writing rebuilds the row by unwrapping each strong id.
 */
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.Process.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="JobEntityKey"/> et <see cref="JobId"/>.
/// </summary>
public sealed class JobEntityKeyProfile : MappingProfile<JobEntityKey, JobId>
{
    /// <summary>
    /// Construit l'instance.
    /// </summary>
    public JobEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobId ProcessMap(IMapper mapper, JobEntityKey src)
    {
        return new JobId(src.Id);
    }

    protected override JobEntityKey ProcessMapBack(IMapper mapper, JobId src)
    {
        return new JobEntityKey
        {
            Id = src.JId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="JobEntity"/> et <see cref="Job"/>.
/// </summary>
public sealed class JobEntityProfile : MappingProfile<JobEntity, Job>
{
    /// <summary>
    /// Construit l'instance.
    /// </summary>
    public JobEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override Job ProcessMap(IMapper mapper, JobEntity src)
    {
        return BuildDataModel<JobId, Job>(src);
    }

    protected override JobEntity ProcessMapBack(IMapper mapper, Job src)
    {
        // A model with a null Id yields a row whose Id is Guid.Empty.
        Guid guid = Guid.Empty;

        if (src.Id != null)
        {
            guid = src.Id.JId;
        }

        // JobTypeId and UserCreation are unwrapped with no null checks, so both strong ids must be
        // set. ResultCode goes through an explicit int? cast, and an absent value stays null.
        JobEntity jobEntityKey = new()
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
            ResultCode = src.ResultCode.HasValue ? (int?) src.ResultCode.Value : null,
            ResultMessage = src.ResultMessage
        };

        // StartRunnerId starts null in the initializer and is set only when the model holds a
        // runner id object. A model without one keeps a null runner column.
        if (src.StartRunnerId != null)
        {
            jobEntityKey.StartRunnerId = src.StartRunnerId.Id;
        }

        return jobEntityKey;
    }
}
