using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOB_TYPES</c>. </summary>
public interface IJobTypesRepository : ISingleGetOperationsRepository<JobType, JobTypeId>, IDataInsertWithPk<JobType>, IDataUpdate<JobType>, IDataDelete<JobTypeId>
{
    Task<bool> IsUsedAsync(JobTypeId jobTypeId, CancellationToken cancellationToken);
}
