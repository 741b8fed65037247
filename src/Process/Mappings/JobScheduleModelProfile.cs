/*
 * Converts between JobScheduleModel and the JobSchedule entity. Model to entity is handed to the
 * base class's BuildEntity, keyed by JobScheduleId. Entity to model copies the activation,
 * logging, mail and six cron fields by hand. The profile derives from the plain MappingProfile and
 * makes no audit-field call.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;

namespace Lordaren.InfraElevage.Process.Mappings
{
    /// <summary>
    /// Mapping entre JobScheduleModel et JobSchedule
    /// </summary>
    public sealed class JobScheduleModelProfile : MappingProfile<JobScheduleModel, JobSchedule>
    {
        public JobScheduleModelProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        protected override JobSchedule InternalMap(JobScheduleModel src)
        {
            // JobScheduleId is qualified with StrongIds because that namespace is not imported
            // here.
            return BuildEntity<StrongIds.JobScheduleId, JobSchedule>(src);
        }

        protected override JobScheduleModel InternalMapBack(JobSchedule src)
        {
            // A null entity Id maps to -1 here, whereas the other profiles use 0.
            int id = -1;

            if (src.Id is not null)
            {
                id = src.Id.JsId;
            }

            JobScheduleModel result = new()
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

            return result;
        }

        #endregion

        #endregion
    }
}
