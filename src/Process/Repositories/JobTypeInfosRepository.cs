using GallaTor.Data.Repositories;

using Lordaren.Core.Data;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;
using Lordaren.InfraElevage.Process.Entities;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOB_TYPES</c> (avec informations complémentaires). </summary>
/// <remarks> Initialisation d'une instance de la classe <see cref="JobTypeInfosRepository"/>. </remarks>
/// <param name="services">Agrégat de services utilitaires</param>
public class JobTypeInfosRepository(IRepositoryServicesAggregate services)
    : BaseSelectOnlyRepository<JobTypeInfo, JobTypeId, JobTypeInfoModel, JobTypeModelKey>(services, LordarenDatabases.InfraElevage, "process.V_JOB_TYPES_INFO"),
      IJobTypeInfosRepository
{
}
