/*
 * Runs SQL queries for application records against the "auth.APPLICATIONS" table in the
 * InfraElevage database, on top of a generic CRUD base that supplies DB, SqlTableName,
 * BuildDbObjectName and BuildEntity. Lookups by code either fetch one row or count matching rows.
 * Usage checks query the roles table first and the resources table second.
 */
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;
using GallaTor.Data.Repositories;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using GallaTor.Extensions;
using Lordaren.Core.Data;
using Lordaren.InfraElevage.Auth.Models;

namespace Lordaren.InfraElevage.Auth.Repositories
{
    public class ApplicationsRepository : BaseCrudRepository<Application, ApplicationId, ApplicationModel, GallaTor.Domain.Authorization.Models.ApplicationModelKey>, IApplicationRepository
    {
        public ApplicationsRepository(IRepositoryServicesAggregate services) : base(services, LordarenDatabases.InfraElevage, "auth.APPLICATIONS")
        { }
        public async Task<Application?> GetByCodeAsync(string code, CancellationToken cancellationToken)
        {
            string sql = @"SELECT * FROM " + SqlTableName + @"
                     WHERE Code = @code;".Flatten();
            // The code value is sent as a query parameter and is not spliced into the SQL text.
            // The row that comes back is handed to BuildEntity to be turned into an Application.
            var data = await DB.QuerySingleOrDefaultAsync(sql, new { code }, cancellationToken: cancellationToken);
            return BuildEntity(data);
        }
        public async Task<bool> ExistsAsync(string code, CancellationToken cancellationToken)
        {
            string sql = @"SELECT count(*) FROM " + SqlTableName + @"
                         WHERE Code = @code;".Flatten();
            var data = await DB.ExecuteScalarAsync<int>(sql, new { code }, cancellationToken: cancellationToken);
            // Any count above zero counts as a match, so duplicate codes also return true.
            return data > 0;
        }
        public async Task<bool> IsUsedAsync(ApplicationId applicationId, CancellationToken cancellationToken)
        {
            string sql = @"SELECT COUNT(*) FROM " + BuildDbObjectName("auth.ROLES") + @"
                      WHERE ApplicationId = @AppId;".Flatten();
            var result1 = await DB.ExecuteScalarAsync<int>(sql, new { AppId = applicationId.AppId }, cancellationToken: cancellationToken);
            // Returning early here means the resources query only runs when no role references the
            // application.
            if (result1 > 0)
                return true;
            sql = @"SELECT COUNT(*) FROM " + BuildDbObjectName("auth.RESSOURCES") + @"
                      WHERE ApplicationId = @AppId;".Flatten();
            var result2 = await DB.ExecuteScalarAsync<int>(sql, new { AppId = applicationId.AppId }, cancellationToken: cancellationToken);
            if (result2 > 0)
                return true;
            return false;
        }
        public async Task<bool> CodeExistsAsync(string code, CancellationToken cancellationToken)
        {
            // Passes null as the id to omit, so rows are counted whatever their Id.
            return await CodeExistsAsync(code, null, cancellationToken);
        }
        public async Task<bool> CodeExistsAsync(string code, ApplicationId? omitApplicationId, CancellationToken cancellationToken)
        {
            // With no id to omit, @omitId stays -1, so the exclusion only drops a row whose Id is
            // -1. When renaming application 7, passing its id means its own row with that code is
            // not counted.
            int appId = -1;
            if (omitApplicationId != null)
            {
                appId = omitApplicationId.AppId;
            }
            string sql = @"SELECT COUNT(*) FROM " + SqlTableName + @"
                     WHERE ((Code = @code) AND (Id <> @omitId));".Flatten();
            int result = await DB.ExecuteScalarAsync<int>(sql, new { code = code, omitId = appId }, cancellationToken: cancellationToken);
            if (result == 0)
                return false;
            return true;
        }
    }
}
