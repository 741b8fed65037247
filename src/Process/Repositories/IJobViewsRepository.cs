using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données des jobs avec leur type et leur créateur. </summary>
public interface IJobViewsRepository : ISingleGetOperationsRepository<JobView, JobId>
{
}
