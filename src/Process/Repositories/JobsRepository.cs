/*
 * Loads jobs by lifecycle stage and finds jobs left in progress under other runners. Each query
 * selects only job columns, maps rows through BuildEntities and returns a read-only collection.
 * The status picks the filter and the date column bounded by from: a missing StartTime means
 * unassigned (bounded on creation), a missing EndTime means started (bounded on start), and each
 * terminal status matches ResultCode and is bounded on end time.
 */
using GallaTor.Core.Identifiers;
using GallaTor.Data.Repositories;
using GallaTor.Extensions;

using Lordaren.Core.Data;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary> Gestionnaire des accès aux données de la table <c>JOBS</c>. </summary>
/// <remarks> Initialisation d'une instance de la classe <see cref="JobsRepository"/>. </remarks>
/// <param name="services">Agrégat de services utilitaires</param>
public class JobsRepository(IRepositoryServicesAggregate services)
    : BaseCrudRepository<Job, JobId, JobModel, JobModelKey>(services, LordarenDatabases.InfraElevage, "process.JOBS"), IJobsRepository
{
    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<Job>> GetAllFromStatusAsync(
        JobStatus status, DateTime from, CancellationToken cancellationToken)
    {
        var sql = string.Empty;

        // Composite template shared by the four terminal statuses: {0} receives the table name and
        // {1} the integer result code, while @dtDeb stays a bound parameter. For example, Failed
        // yields a filter on ResultCode equal to (int)JobResultCode.Failed, ordered by EndTime.
        var basicSql = "SELECT j.* FROM {0} j " +
                        $"INNER JOIN {BuildDbObjectName("process.JOB_TYPES")} jt ON (j.JobTypeId = jt.Id) " +
                        "WHERE ((j.ResultCode = {1}) AND (j.EndTime >= @dtDeb))\n" +
                        "                         ORDER BY j.EndTime ASC;";

        // Any status without a case leaves sql as the empty string.
        switch (status)
        {
            case JobStatus.Unassigned:
                // Waiting jobs are ordered by ascending type Priority, then by creation time
                // within equal priority.
                sql = $"SELECT j.* FROM {SqlTableName} j\n" +
                         $"                         INNER JOIN {BuildDbObjectName("process.JOB_TYPES")} jt ON (j.JobTypeId = jt.Id)\n" +
                         "                         WHERE ((j.StartTime IS NULL) AND (j.DtCreation >= @dtDeb))\n" +
                         "                         ORDER BY jt.Priority ASC, j.DtCreation ASC;";
                break;

            case JobStatus.Started:
                sql = $"SELECT j.* FROM {SqlTableName} j\n" +
                         $"                         INNER JOIN {BuildDbObjectName("process.JOB_TYPES")} jt ON (j.JobTypeId = jt.Id)\n" +
                         "                         WHERE ((j.EndTime IS NULL) AND (j.StartTime >= @dtDeb))\n" +
                         "                         ORDER BY j.StartTime ASC;";
                break;

            case JobStatus.Success:
                sql = basicSql.ToFormatInvariant(SqlTableName, (int)JobResultCode.Success);
                break;

            case JobStatus.Failed:
                sql = basicSql.ToFormatInvariant(SqlTableName, (int)JobResultCode.Failed);
                break;

            case JobStatus.Aborted:
                sql = basicSql.ToFormatInvariant(SqlTableName, (int)JobResultCode.Aborted);
                break;

            case JobStatus.Canceled:
                sql = basicSql.ToFormatInvariant(SqlTableName, (int)JobResultCode.Canceled);
                break;
        }

        // The Kind of from sets the offset: Utc gives a zero offset, while Local or Unspecified
        // takes the local time zone offset.
        var datTim = new DateTimeOffset(from);

        var rows = await DB.QueryAsync(sql.Flatten(), new { dtDeb = datTim }, cancellationToken: cancellationToken);

        return BuildEntities(rows).AsReadOnly();
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<Job>> GetAllStaleJobsAsync(JobRunnerId runnerId, CancellationToken cancellationToken)
    {
        // A job counts as stale when it has started, has not finished and was claimed by a runner
        // other than runnerId. A row with a NULL StartRunnerId never satisfies the SQL <>
        // comparison, so it is not returned.
        var sql = $"SELECT j.* FROM {SqlTableName} j\n" +
                    "                     WHERE ((j.StartTime IS NOT NULL)\n" +
                    "                        AND (j.EndTime IS NULL)\n" +
                    "                        AND (j.StartRunnerId <> @Id));";

        // The anonymous member Id supplies the @Id parameter.
        var rows = await DB.QueryAsync(sql.Flatten(), new { runnerId.Id }, cancellationToken: cancellationToken);

        return BuildEntities(rows).AsReadOnly();
    }
}
