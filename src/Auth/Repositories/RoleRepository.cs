using GallaTor.Data.Repositories;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Extensions;
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;
using Lordaren.Core.Data;
using Lordaren.InfraElevage.Auth.Models;

namespace Lordaren.InfraElevage.Auth.Repositories;

/// <summary>
/// <inheritdoc cref="IRoleRepository"/>
/// </summary>
public class RoleRepository : BaseCrudRepository<Role, RoleId, RoleModel, RoleModelKey>, IRoleRepository
{
	/// <summary>
	/// Binds the repository to the auth.ROLES table in the InfraElevage database; SqlTableName in
	/// the queries below refers to this table.
	/// </summary>
	public RoleRepository(IRepositoryServicesAggregate services)
		: base(services, LordarenDatabases.InfraElevage, "auth.ROLES")
	{
	}



	#region Lectures

	/// <summary>
	/// <inheritdoc cref="IRoleRepository.GetAllByApplicationAsync(ApplicationId, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Role>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT * FROM {SqlTableName} 
                     WHERE {nameof(RoleModel.ApplicationId)} = @AppId;".Flatten();

		// Envoi de la requête, attente de la réponse
		IEnumerable<object> data = await DB.QueryAsync(sql,
			new
			{
				AppId = applicationId.AppId,
			},
			cancellationToken: cancellationToken);

		// Retour du résultat
		return BuildEntities(data).AsReadOnly();
	}



	/// <summary>
	/// <inheritdoc cref="IRoleRepository.GetAllByUserAsync(UserId, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Role>> GetAllByUserAsync(UserId userId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT r.* FROM {SqlTableName} r
                     INNER JOIN auth.USER_ROLES ur ON r.Id = ur.RoleId
                     WHERE ur.UserId = @UsrId;".Flatten();

		// Envoi de la requête, attente de la réponse
		IEnumerable<object> data = await DB.QueryAsync(sql,
			new
			{
				UsrId = userId.UsrId,
			},
			cancellationToken: cancellationToken);

		// Retour du résultat
		return BuildEntities(data).AsReadOnly();
	}

	/// <summary>
	/// <inheritdoc cref="IRoleRepository.GetAllByUserAsync(UserId, ApplicationId, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Role>> GetAllByUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT r.* FROM {SqlTableName} r
                     INNER JOIN auth.USER_ROLES ur ON r.Id = ur.RoleId
                     WHERE ((ur.UserId = @UsrId) AND (r.ApplicationId = @AppId));".Flatten();

		// Envoi de la requête, attente de la réponse
		IEnumerable<object> data = await DB.QueryAsync(sql,
			new
			{
				UsrId = userId.UsrId,
				AppId = applicationId.AppId,
			},
			cancellationToken: cancellationToken);

		// Retour du résultat
		return BuildEntities(data).AsReadOnly();
	}



	/// <summary>
	/// <inheritdoc cref="IRoleRepository.GetAllDispoForUserAsync(UserId, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Role>> GetAllDispoForUserAsync(UserId userId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT r.*
                     FROM (SELECT UserId, RoleId
                           FROM {BuildDbObjectName("auth.USER_ROLES")}
                           WHERE UserId = @UsrId
                          ) AS ur
                     RIGHT JOIN {SqlTableName} r
                     ON ur.RoleId = r.Id
                     WHERE ur.UserId IS NULL;".Flatten();

		// Unlike the per-user role reads, this query takes no application filter. It lists every
		// role in the table that the user does not hold yet, across all applications.
		IEnumerable<object> data = await DB.QueryAsync(sql,
			new
			{
				UsrId = userId.UsrId,
			},
			cancellationToken: cancellationToken);

		// The right join keeps every role. Roles with no USER_ROLES row for this user come back
		// with a null ur.UserId, and only those are kept.
		return this.BuildEntities(data).AsReadOnly();
	}



	/// <summary>
	/// <inheritdoc cref="IRoleRepository.CodeExistsAsync(ApplicationId, string, CancellationToken)"/>
	/// </summary>
	public async Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken)
	{
		// Checking a new code has no row to exclude, so this delegates with a null id.
		bool exists = await this.CodeExistsAsync(applicationId, code, null, cancellationToken);

		return exists;
	}

	/// <summary>
	/// <inheritdoc cref="IRoleRepository.CodeExistsAsync(ApplicationId, string, RoleId?, CancellationToken)"/>
	/// </summary>
	public async Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RoleId? omitRoleId, CancellationToken cancellationToken)
	{
		// Préparation des variables
		int appId = applicationId.AppId;
		// Stays -1 when no role is excluded, so that the "Id <> @omitId" filter keeps every row.
		// This assumes real role identifiers are never -1.
		int rolId = -1;

		// On update, pass the role's own id so its current code is not reported as taken by
		// itself.
		if (omitRoleId != null)
			rolId = omitRoleId.RolId;

		// Construction de la requête
		string sql = $@"SELECT COUNT(*)
                     FROM {BuildDbObjectName("auth.ROLES")}
                     WHERE (({nameof(RoleModel.ApplicationId)} = @appId) 
                        AND ({nameof(RoleModel.Code)} = @code)
                        AND ({nameof(RoleModel.Id)} <> @omitId));".Flatten();

		// Résultat de la requête
		int id = await DB.ExecuteScalarAsync<int>(sql,
			new
			{
				appId = appId,
				code = code,
				omitId = rolId,
			},
			cancellationToken: cancellationToken);

		// Traitement du résultat
		if (id == 0)
			return false;
		else
			return true;
	}



	/// <summary>
	/// <inheritdoc cref="IRoleRepository.IsUsedAsync(RoleId, CancellationToken)"/>
	/// </summary>
	public async Task<bool> IsUsedAsync(RoleId roleId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT COUNT(*) FROM {BuildDbObjectName("auth.USER_ROLES")}
                      WHERE RoleId = @RolId;".Flatten();

		// Envoi requête et attente réponse
		int nbr = await DB.ExecuteScalarAsync<int>(sql,
			new
			{
				RolId = roleId.RolId,
			},
			cancellationToken: cancellationToken);

		// retour du résultat
		if (nbr > 0)
			return true;

		else
		{
			// Construction de la requête
			string sql2 = $@"SELECT COUNT(*) FROM {BuildDbObjectName("auth.PERMISSIONS")}
                      WHERE RoleId = @RolId;".Flatten();

			// Envoi requête et attente réponse
			int nbr2 = await DB.ExecuteScalarAsync<int>(sql2,
				new
				{
					RolId = roleId.RolId,
				},
				cancellationToken: cancellationToken);

			// retour du résultat
			if (nbr2 > 0)
				return true;
			else
				return false;
		}
	}

	#endregion
}
