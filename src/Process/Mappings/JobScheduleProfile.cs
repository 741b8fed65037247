/*
 * Maps job schedules and their integer keys between the job_schedules row and the JobSchedule
 * model, in both directions. Reading goes through BuildDataModel with JobScheduleId as the key
 * type. Writing copies the active flag, job type, log level, options, mail addresses, the six cron
 * strings and the description onto a new row.
 */
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.Process.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="JobScheduleEntityKey"/> et <see cref="JobScheduleId"/>.
/// </summary>
public sealed class JobScheduleEntityKeyProfile : MappingProfile<JobScheduleEntityKey, JobScheduleId>
{
    /// <summary>
    /// Construit l'instance.
    /// </summary>
    public JobScheduleEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobScheduleId ProcessMap(IMapper mapper, JobScheduleEntityKey src)
    {
        return new JobScheduleId(src.Id);
    }

    protected override JobScheduleEntityKey ProcessMapBack(IMapper mapper, JobScheduleId src)
    {
        return new JobScheduleEntityKey
        {
            Id = src.JsId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="JobScheduleEntity"/> et <see cref="JobSchedule"/>
/// </summary>
public sealed class JobScheduleEntityProfile : MappingProfile<JobScheduleEntity, JobSchedule>
{
    /// <summary>
    /// Construit l'instance.
    /// </summary>
    public JobScheduleEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobSchedule ProcessMap(IMapper mapper, JobScheduleEntity src)
    {
        return BuildDataModel<JobScheduleId, JobSchedule>(src);
    }

    protected override JobScheduleEntity ProcessMapBack(IMapper mapper, JobSchedule src)
    {
        // A missing Id maps to -1 here, not to the 0 used by the job type, element, instruction
        // and app profiles. A schedule model with a null Id yields a row with Id = -1.
        int id = -1;

        if (src.Id != null)
        {
            id = src.Id.JsId;
        }

        // JobTypeId is unwrapped with no null check, so the model must carry one. This profile
        // derives from MappingProfile and sets no UMaj, DMaj, UCre or DCre, so on the returned row
        // they keep 0 and DateTime.MinValue.
        return new JobScheduleEntity
        {
            Id = id,
            Active = src.Active,
            JobTypeId = src.JobTypeId.JtId,
            LogLevel = src.LogLevel,
            Options = src.Options,
            MailIfSuccess = src.MailIfSuccess,
            MailIfFailure = src.MailIfFailure,
            CronSecond = src.CronSecond,
            CronMinute = src.CronMinute,
            CronHour = src.CronHour,
            CronDayOfMonth = src.CronDayOfMonth,
            CronMonth = src.CronMonth,
            CronDayOfWeek = src.CronDayOfWeek,
            Description = src.Description
        };
    }
}
