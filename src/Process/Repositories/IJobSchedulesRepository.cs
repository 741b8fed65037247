using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOB_SCHEDULES</c>. </summary>
public interface IJobSchedulesRepository : ICrudWithUserRepository<JobSchedule, JobScheduleId>
{
    Task<IReadOnlyCollection<JobSchedule>> GetAllByActiveAsync(bool active, CancellationToken cancellationToken);
}
