using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la vue <c>V_JOB_TYPES_INFO</c>. </summary>
public interface IJobTypeInfosRepository : ISingleGetOperationsRepository<JobTypeInfo, JobTypeId>
{
}
