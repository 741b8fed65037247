using GallaTor.Core.Identifiers;
using GallaTor.Data.Repositories;
using GallaTor.Extensions;

using Lordaren.Core.Data;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOB_TYPES</c>. </summary>
/// <remarks> Initialisation d'une instance de la classe <see cref="JobTypesRepository"/>. </remarks>
/// <param name="services">Agrégat de services utilitaires</param>
public class JobTypesRepository(IRepositoryServicesAggregate services)
    : BaseCrudWithPkRepository<JobType, JobTypeId, JobTypeModel, JobTypeModelKey>(services, LordarenDatabases.InfraElevage, "process.JOB_TYPES"), IJobTypesRepository
{
    /// <inheritdoc/>
    public async Task<bool> IsUsedAsync(JobTypeId jobTypeId, CancellationToken cancellationToken)
    {
        // Counts every job of this type, whatever its state, so a type that only has finished jobs
        // still counts as in use.
        var sql = $"SELECT COUNT(*) FROM {BuildDbObjectName("process.JOBS")}\n" +
                    "                      WHERE JobTypeId = @JtId;";

        var nb = await DB.ExecuteScalarAsync<int>(sql.Flatten(), new
        {
            jobTypeId.JtId
        }, cancellationToken: cancellationToken);

        // Any count of one or more means in use. Zero means the type has no rows in JOBS.
        if (nb > 0)
        {
            return true;
        }

        return false;
    }
}
