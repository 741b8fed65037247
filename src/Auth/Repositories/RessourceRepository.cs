/*
 * Reads resources from the auth.RESSOURCES table on top of the generic CRUD base. Each read builds
 * its SQL from model column names with nameof, passes it through Flatten, sends named parameters
 * through DB, and turns the returned rows into entities with BuildEntity or BuildEntities. The
 * code-uniqueness check takes an optional resource to leave out, so the same query serves both
 * creation and update. IsUsedAsync counts permissions that point to a resource.
 * GetAllDispoForRoleAsync lists the resources of a role's application that the role holds no
 * permission on.
 */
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
/// <inheritdoc cref="IRessourceRepository"/>
/// </summary>
public class RessourceRepository : BaseCrudRepository<Ressource, RessourceId, RessourceModel, RessourceModelKey>, IRessourceRepository
{
	/// <summary>
	/// Ties the repository to the InfraElevage database and the auth.RESSOURCES table name. The
	/// class keeps no state of its own.
	/// </summary>
	public RessourceRepository(IRepositoryServicesAggregate services)
		: base(services, LordarenDatabases.InfraElevage, "auth.RESSOURCES")
	{
	}



	#region Lectures

	/// <summary>
	/// <inheritdoc cref="IRessourceRepository.GetByAppCodeAsync(ApplicationId, string, CancellationToken)"/>
	/// </summary>
	public async Task<Ressource> GetByAppCodeAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT * FROM {SqlTableName} 
                     WHERE (({nameof(RessourceModel.ApplicationId)} = @AppId) AND ({nameof(RessourceModel.Code)} = @code));".Flatten();

		// Envoi la requête, attent la réponse
		dynamic? data = await DB.QueryFirstOrDefaultAsync(sql,
			new
			{
				AppId = applicationId.AppId,
				code = code,
			},
			cancellationToken: cancellationToken);

		// Retour du résultat
		return BuildEntity(data);
	}



	/// <summary>
	/// <inheritdoc cref="IRessourceRepository.CodeExistsAsync(ApplicationId, string, CancellationToken)"/>
	/// </summary>
	public async Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken)
	{
		// Passing null leaves no resource out, so any resource of the application with this code
		// makes the result true.
		bool exists = await this.CodeExistsAsync(applicationId, code, null, cancellationToken);

		// The result comes straight from the four-argument overload, which holds all of the query
		// logic.
		return exists;
	}

	/// <summary>
	/// <inheritdoc cref="IRessourceRepository.CodeExistsAsync(ApplicationId, string, RessourceId?, CancellationToken)"/>
	/// </summary>
	public async Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RessourceId? omitRessourceId, CancellationToken cancellationToken)
	{
		// Préparation des variables
		int appId = applicationId.AppId;
		// -1 is the value compared with Id when nothing is left out. With an omitted id of 7,
		// resource 7 is skipped even if it has the code, so updating resource 7 without changing
		// its code does not report a clash.
		int ressId = -1;

		// RessId is read only when an id was supplied, which avoids dereferencing a null.
		if (omitRessourceId != null)
			ressId = omitRessourceId.RessId;

		// Construction de la requête
		string sql = $@"SELECT COUNT(*) FROM {SqlTableName}
                     WHERE (({nameof(RessourceModel.ApplicationId)} = @appId)
                        AND ({nameof(RessourceModel.Code)} = @code)
                        AND ({nameof(RessourceModel.Id)} <> @omitId));".Flatten();

		// Résultat de la requête
		int id = await DB.ExecuteScalarAsync<int>(sql,
			new
			{
				appId = appId,
				code = code,
				omitId = ressId,
			},
			cancellationToken: cancellationToken);

		// Traitement du résultat
		if (id == 0)
			return false;
		else
			return true;
	}



	/// <summary>
	/// <inheritdoc cref="IRessourceRepository.GetAllByApplicationAsync(ApplicationId, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Ressource>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT * FROM {SqlTableName} 
                     WHERE {nameof(RessourceModel.ApplicationId)} = @AppId;".Flatten();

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
	/// <inheritdoc cref="IRessourceRepository.IsUsedAsync(RessourceId, CancellationToken)"/>
	/// </summary>
	public async Task<bool> IsUsedAsync(RessourceId ressourceId, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT COUNT(*) FROM {BuildDbObjectName("auth.PERMISSIONS")}
                      WHERE {nameof(PermissionModel.RessourceId)} = @RessId;".Flatten();

		// Envoi requête et attente réponse
		int nbr = await DB.ExecuteScalarAsync<int>(sql,
			new
			{
				RessId = ressourceId.RessId,
			},
			cancellationToken: cancellationToken);

		// retour du résultat
		if (nbr > 0)
			return true;
		else
			return false;
	}



	/// <summary>
	/// <inheritdoc cref="IRessourceRepository.GetAllDispoForRoleAsync(Role, CancellationToken)"/>
	/// </summary>
	public async Task<IReadOnlyCollection<Ressource>> GetAllDispoForRoleAsync(Role role, CancellationToken cancellationToken)
	{
		// Construction de la requête
		string sql = $@"SELECT rTot.*
                     FROM (SELECT {nameof(PermissionModel.Id)}, {nameof(PermissionModel.RessourceId)}
                           FROM {BuildDbObjectName("auth.PERMISSIONS")}
                           WHERE {nameof(PermissionModel.RoleId)} = @RolId
                          ) AS rAff
                     RIGHT JOIN (SELECT * FROM {SqlTableName} WHERE {nameof(RessourceModel.ApplicationId)} = @AppId) AS rTot
                     ON rAff.RessourceId = rTot.{nameof(RessourceModel.Id)}
                     WHERE rAff.{nameof(PermissionModel.Id)} IS NULL;".Flatten();

		// The RIGHT JOIN keeps every resource of the role's application and pairs it with the
		// role's permission on it, if one exists. Rows whose rAff.Id is NULL have no such
		// permission and are kept. For example, with resources A, B and C and a permission only on
		// B, the result is A and C. Both parameters come from the role itself, so the application
		// filter follows role.ApplicationId.
		IEnumerable<object> data = await DB.QueryAsync(sql,
			new
			{
				RolId = role.Id.RolId,
				AppId = role.ApplicationId.AppId,
			},
			cancellationToken: cancellationToken);

		// The rows are mapped to entities and wrapped with AsReadOnly to match the read-only
		// collection type the method returns.
		return this.BuildEntities(data).AsReadOnly();
	}

	#endregion
}
