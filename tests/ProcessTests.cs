/*
 * Exercises the Process repositories on a fresh database per test: job types and their derived
 * infos, jobs through their lifecycle, the joined job views, status queries since a date,
 * stale-job lookup per runner, and schedules. Jobs are built relative to the fixed instant T0 with
 * minute offsets, and a start or end time exists only when its offset is given. Job types and jobs
 * are written without a user, while schedules take the acting user and track it in UCre and UMaj.
 */
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Tests;

/// <summary>Job types and their infos, jobs by status, job views and schedules.</summary>
public class ProcessTests : DatabaseTest
{
    /// <summary>
    /// T0 carries a +1 hour offset; the status test passes T0.UtcDateTime, which is 07:00 UTC, as
    /// its since date.
    /// </summary>
    private static readonly DateTimeOffset T0 = new(2026, 12, 1, 8, 0, 0, TimeSpan.FromHours(1));
    /// <summary>
    /// Static, so every test in the class shares the same two runner ids, which differ from each
    /// other.
    /// </summary>
    private static readonly JobRunnerId Runner1 = new(Guid.NewGuid());
    private static readonly JobRunnerId Runner2 = new(Guid.NewGuid());

    private IJobsRepository Jobs => Get<IJobsRepository>();
    private IJobTypesRepository JobTypes => Get<IJobTypesRepository>();

    /// <summary>
    /// The key is chosen by the caller, so the id is rebuilt and returned instead of being read
    /// back.
    /// </summary>
    private async Task<JobTypeId> NewJobTypeAsync(int id, int priority)
    {
        Assert.True(await JobTypes.InsertWithPkAsync(new JobType { Id = new JobTypeId(id), Priority = priority, Name = "Type " + id }, None));
        return new JobTypeId(id);
    }

    /// <summary>A job created at T0 + minutes; started and ended when given.</summary>
    private async Task<JobId> NewJobAsync(JobTypeId type, int created, int? started = null, JobRunnerId? runner = null, int? ended = null, JobResultCode? result = null)
    {
        var job = new Job
        {
            JobTypeId = type, UserCreation = new UserId(2), DtCreation = T0.AddMinutes(created), LogLevel = LogLevel.Information,
            Options = "--full", StartTime = T0.AddMinutes(started ?? 0), StartRunnerId = runner, EndTime = T0.AddMinutes(ended ?? 0), ResultCode = result
        };
        // StartTime and EndTime were filled from offset 0 when absent; these lines null them
        // again, so an omitted start or end leaves the job unstarted or unended.
        job.StartTime = started is null ? null : job.StartTime;
        job.EndTime = ended is null ? null : job.EndTime;
        return (await Jobs.InsertGetKeyAsync(job, None))!;
    }

    [Fact]
    public async Task Job_types_and_their_infos()
    {
        var type = await NewJobTypeAsync(10, 5);
        var other = await JobTypes.InsertGetEntityWithPkAsync(new JobType { Id = new JobTypeId(20), Priority = 1, Name = "Import", Description = "Import nocturne" }, None);
        Assert.Equal(("Import", "Import nocturne", 1), (other!.Name, other.Description, other.Priority));
        other.Priority = 3;
        Assert.Equal(3, (await JobTypes.UpdateGetEntityAsync(other, None))!.Priority);
        Assert.Equal(2, (await JobTypes.GetAllAsync(None)).Count);

        Assert.False(await JobTypes.IsUsedAsync(type, None));
        await NewJobAsync(type, 1, 2, Runner1, 3, JobResultCode.Success);
        Assert.True(await JobTypes.IsUsedAsync(type, None));
        // Created at minute 5 but inserted before the minute-4 job, so the info below picks the
        // last job by creation date, not by insert order.
        var last = await NewJobAsync(type, 5);
        await NewJobAsync(type, 4, 4, Runner1);

        var infos = Get<IJobTypeInfosRepository>();
        var info = await infos.GetByIdAsync(type, None);
        // NbJobsPending is 2: the job created at 5 (never started) and the one started at 4
        // without an end count, while the job that ended at 3 does not.
        Assert.Equal((last, T0.AddMinutes(5), 2), (info!.LastCreatedJobId, info.LastCreatedJobDate, info.NbJobsPending));
        // A type with no jobs still has an info row, with null last-job fields and zero pending.
        var empty = (await infos.GetAllAsync(None)).Single(i => i.Id == other.Id);
        Assert.Equal((null, null, 0), (empty.LastCreatedJobId, empty.LastCreatedJobDate, empty.NbJobsPending));

        Assert.True(await JobTypes.DeleteAsync(other.Id!, None));
        Assert.Null(await JobTypes.GetByIdAsync(other.Id!, None));
    }

    [Fact]
    public async Task Jobs_crud_and_views()
    {
        var type = await NewJobTypeAsync(1, 1);
        var jobId = await NewJobAsync(type, 0);
        Assert.NotEqual(Guid.Empty, jobId.JId);
        var job = await Jobs.GetByIdAsync(jobId, None);
        Assert.Equal((type, 2, T0, LogLevel.Information, "--full"), (job!.JobTypeId, job.UserCreation.UsrId, job.DtCreation, job.LogLevel, job.Options));
        Assert.Equal((null, null, null, null), (job.StartTime, job.StartRunnerId, job.EndTime, job.ResultCode));

        job.StartTime = T0.AddMinutes(1);
        job.StartRunnerId = Runner1;
        Assert.True(await Jobs.UpdateAsync(job, None));
        job.EndTime = T0.AddMinutes(2);
        job.ResultCode = JobResultCode.Failed;
        job.ResultMessage = "Fichier absent";
        var ended = await Jobs.UpdateGetEntityAsync(job, None);
        Assert.Equal((T0.AddMinutes(1), Runner1, T0.AddMinutes(2), JobResultCode.Failed, "Fichier absent"),
                     (ended!.StartTime, ended.StartRunnerId, ended.EndTime, ended.ResultCode, ended.ResultMessage));

        var views = Get<IJobViewsRepository>();
        var view = await views.GetByIdAsync(jobId, None);
        // The view joins the type's name and priority and the creator's login; user 2 is the
        // seeded system user whose login is L'ADMIN.
        Assert.Equal((jobId, "Type 1", 1, "L'ADMIN", JobResultCode.Failed), (view!.Id, view.JobTypeName, view.JobTypePriority, view.UserCreationLogin, view.ResultCode));
        await NewJobAsync(type, 3);
        Assert.Equal(2, (await views.GetAllAsync(None)).Count(v => v.UserCreationLogin == "L'ADMIN"));

        Assert.True(await Jobs.DeleteAsync(jobId, None));
        Assert.Null(await Jobs.GetByIdAsync(jobId, None));
        Assert.Single(await Jobs.GetAllAsync(None));
    }

    [Fact]
    public async Task Jobs_by_status_since_a_date()
    {
        var slow = await NewJobTypeAsync(1, 9);
        var urgent = await NewJobTypeAsync(2, 1);
        var waitingSlow = await NewJobAsync(slow, 1);
        var waitingUrgent = await NewJobAsync(urgent, 2);
        var waitingSlowLater = await NewJobAsync(slow, 3);
        // Created an hour before T0 and never started; the since date keeps it out of the
        // unassigned list.
        await NewJobAsync(urgent, -60);
        var started1 = await NewJobAsync(slow, 0, 5, Runner1);
        var started2 = await NewJobAsync(slow, 0, 4, Runner2);
        // Started before T0 and never ended: absent from the Started list, yet returned as stale
        // below.
        var startedBefore = await NewJobAsync(slow, -90, -80, Runner2);
        var success = await NewJobAsync(slow, 0, 1, Runner1, 7, JobResultCode.Success);
        var success2 = await NewJobAsync(slow, 0, 1, Runner1, 6, JobResultCode.Success);
        await NewJobAsync(slow, -90, -90, Runner1, -70, JobResultCode.Success);
        var failed = await NewJobAsync(slow, 0, 1, Runner1, 8, JobResultCode.Failed);
        var aborted = await NewJobAsync(slow, 0, 1, Runner2, 8, JobResultCode.Aborted);
        var canceled = await NewJobAsync(slow, 0, 1, Runner2, 8, JobResultCode.Canceled);

        // The since date is T0 in UTC; the ids are compared in the order the repository returns
        // them.
        async Task<IEnumerable<JobId?>> Status(JobStatus status) => (await Jobs.GetAllFromStatusAsync(status, T0.UtcDateTime, None)).Select(j => j.Id);
        // Unassigned jobs come back by priority, then creation: waitingUrgent (priority 1, minute
        // 2) leads, then the priority-9 jobs at minutes 1 and 3.
        Assert.Equal([waitingUrgent, waitingSlow, waitingSlowLater], await Status(JobStatus.Unassigned));
        // Started jobs come by start time (4 before 5), and the successes below by end time (6
        // before 7).
        Assert.Equal([started2, started1], await Status(JobStatus.Started));
        Assert.Equal([success2, success], await Status(JobStatus.Success));
        Assert.Equal([failed], await Status(JobStatus.Failed));
        Assert.Equal([aborted], await Status(JobStatus.Aborted));
        Assert.Equal([canceled], await Status(JobStatus.Canceled));

        // For Runner1 the stale jobs are those started by another runner and not ended: started2
        // and startedBefore, both Runner2's; OrderBy puts startedBefore last, since false sorts
        // before true.
        Assert.Equal([started2, startedBefore], (await Jobs.GetAllStaleJobsAsync(Runner1, None)).Select(j => j.Id).OrderBy(id => id == startedBefore));
        // Likewise Runner2 sees only started1; the ended jobs of Runner1 are left out.
        Assert.Equal([started1], (await Jobs.GetAllStaleJobsAsync(Runner2, None)).Select(j => j.Id));
    }

    [Fact]
    public async Task Job_schedules_with_user_tracking()
    {
        var type = await NewJobTypeAsync(1, 1);
        var schedules = Get<IJobSchedulesRepository>();
        JobSchedule NewSchedule(bool active, string description) => new()
        {
            Active = active, JobTypeId = type, LogLevel = LogLevel.Warning, MailIfFailure = "exploit@test.local", CronSecond = "0", CronMinute = "30",
            CronHour = "2", CronDayOfMonth = "*", CronMonth = "*", CronDayOfWeek = "1-5", Description = description
        };

        var nightly = await schedules.InsertGetEntityAsync(NewSchedule(true, "Nuit"), new UserId(2), None);
        Assert.Equal((type, LogLevel.Warning, "30", "1-5", "Nuit", 2, 2), (nightly!.JobTypeId, nightly.LogLevel, nightly.CronMinute, nightly.CronDayOfWeek, nightly.Description, nightly.UCre, nightly.UMaj));
        Assert.True(await schedules.InsertAsync(NewSchedule(true, "Matin"), new UserId(2), None));
        var pausedId = await schedules.InsertGetKeyAsync(NewSchedule(false, "Pause"), new UserId(2), None);

        Assert.Equal(["Matin", "Nuit"], (await schedules.GetAllByActiveAsync(true, None)).Select(s => s.Description).Order());
        Assert.Equal([pausedId], (await schedules.GetAllByActiveAsync(false, None)).Select(s => s.Id));

        nightly.Active = false;
        var updated = await schedules.UpdateGetEntityAsync(nightly, new UserId(7), None);
        // Deactivating keeps UCre at 2 and moves UMaj to the editor's 7.
        Assert.Equal((false, 2, 7), (updated!.Active, updated.UCre, updated.UMaj));
        // Nuit now joins Pause among the inactive schedules.
        Assert.Equal(2, (await schedules.GetAllByActiveAsync(false, None)).Count);
        Assert.True(await schedules.DeleteAsync(pausedId!, None));
        Assert.Equal(2, (await schedules.GetAllAsync(None)).Count);
    }
}
