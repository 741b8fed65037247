/*
 * Reads jobs together with their job type name and priority and the login of the user who created
 * them, and returns them as JobView entities. The constructor builds one shared SELECT over the
 * jobs table with two inner joins. Each query method then appends either a terminator or a filter
 * on the job id, and maps the rows through BuildEntities or BuildEntity.
 */
using GallaTor.Core.Identifiers;
using GallaTor.Data.Repositories;
using GallaTor.Domain.Repositories;
using GallaTor.Extensions;

using Lordaren.Core.Data;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Gestionnaire des accès aux données de la vue <c>V_JOBS</c> (sans déclaration de mapping de base).
/// </summary>
public class JobViewsRepository
    : RootReadOnlyRepository<JobView, JobId, JobViewModel, JobModelKey>,
      IJobViewsRepository
{
    /// <summary>
    /// Built once per instance and kept without a trailing semicolon so each query can append its
    /// own ending.
    /// </summary>
    private readonly string _baseSql;

    /// <summary>
    /// <para>Initialisation d'une instance de la classe <see cref="JobViewsRepository"/>.</para>
    /// <para>Initialisation des constantes privées de la classe.</para>
    /// </summary>
    /// <param name="services">Agrégat de services utilitaires</param>
    public JobViewsRepository(IRepositoryServicesAggregate services)
        : base(services, LordarenDatabases.InfraElevage, false, "process.JOBS")
    {
        // The inner joins drop any job whose JobTypeId or UserCreation has no matching row, so
        // such a job is returned by neither query. The aliases line up with the JobViewModel
        // property names.
        _baseSql =
            $"SELECT j.*,\n" +
            $"                             jt.Name AS JobTypeName,\n" +
            $"                             jt.Priority AS JobTypePriority,\n" +
            $"                             u.Login AS UserCreationLogin\n" +
            $"                      FROM {SqlTableName} j\n" +
            $"                      INNER JOIN {BuildDbObjectName("process.JOB_TYPES")} jt ON (j.JobTypeId = jt.Id)\n" +
            $"                      INNER JOIN {BuildDbObjectName("auth.USERS")} u ON (j.UserCreation = u.Id)";
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<JobView>> GetAllAsync(CancellationToken cancellationToken)
    {
        var sql = _baseSql + ";";

        var rows = await DB.QueryAsync<JobViewModel>(sql.Flatten(), cancellationToken: cancellationToken);

        return BuildEntities(rows);
    }

    /// <inheritdoc/>
    public async Task<JobView> GetByIdAsync(JobId id, CancellationToken cancellationToken)
    {
        var sql = _baseSql + " WHERE (j.Id = @jid);";

        // The anonymous member jid binds the @jid parameter. When no row matches, model holds the
        // default value, and that is what BuildEntity receives.
        var model = await DB.QuerySingleOrDefaultAsync<JobViewModel>(sql.Flatten(), new
        {
            jid = id.JId
        }, cancellationToken: cancellationToken);

        return BuildEntity(model);
    }
}
