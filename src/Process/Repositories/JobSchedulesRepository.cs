/*
 * Reads and writes JobSchedule entities stored in process.JOB_SCHEDULES, taking generic CRUD from
 * its base repository and adding one query that returns the schedules whose Active column matches
 * a flag.
 */
using Lordaren.Core.Data;
using GallaTor.Data;
using GallaTor.Data.Repositories;
using GallaTor.Domain.Repositories;
using GallaTor.Extensions;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <inheritdoc cref="IJobSchedulesRepository"/>
public class JobSchedulesRepository : BaseCrudWithUserRepository<JobSchedule, JobScheduleId, JobScheduleModel, JobScheduleModelKey>, IJobSchedulesRepository
{
    /// <summary>
    /// Initializes a new instance of the <see cref="JobSchedulesRepository"/> class.
    /// </summary>
    /// <param name="services">Aggrégateur de services liés aux accès aux données.</param>
    public JobSchedulesRepository(IRepositoryServicesAggregate services)
        : base(services, LordarenDatabases.InfraElevage, "process.JOB_SCHEDULES")
    { 
    }

    /// <inheritdoc cref="IJobSchedulesRepository.GetAllByActiveAsync(bool, CancellationToken)"/>
    public async Task<IReadOnlyCollection<JobSchedule>> GetAllByActiveAsync(bool active, CancellationToken cancellationToken)
    {
        // {0} is filled with the table name at run time, while the Active value stays a bound
        // parameter rather than text spliced into the SQL.
        const string query = """
                             SELECT * FROM {0}
                             WHERE Active=@bActive;
                             """;

        // The flag is converted by BoolToBit before binding instead of being passed as a bool.
        var bitActive = BoolToBit(active);

        var sql = query.FormatWith(SqlTableName).Flatten();
        var rows = await DB.QueryAsync<JobScheduleModel>(sql, new { bActive = bitActive }, cancellationToken: cancellationToken);

        return BuildEntities(rows);
    }
}
