using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOBS</c>. </summary>
public interface IJobsRepository : ICrudRepository<Job, JobId>
{
    Task<IReadOnlyCollection<Job>> GetAllFromStatusAsync(JobStatus status, DateTime from, CancellationToken cancellationToken);

    Task<IReadOnlyCollection<Job>> GetAllStaleJobsAsync(JobRunnerId runnerId, CancellationToken cancellationToken);
}
