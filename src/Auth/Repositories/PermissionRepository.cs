using GallaTor.Data;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Extensions;
using Dapper;
using Lordaren.Authentication.Entities;
using GallaTor.Data.Repositories;
using Lordaren.Authentication.Repositories;
using Lordaren.Core.Data;
using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Auth.Models;
using Microsoft.Extensions.Logging;


namespace Lordaren.InfraElevage.Auth.Repositories;

/// <summary>
/// Repo pour les permission
/// </summary>
public class PermissionRepository : RootUpdatableRepository<Permission, PermissionId, PermissionModel, GallaTor.Domain.Authorization.Models.PermissionModelKey>
  , IPermissionRepository, IDapperDbTransaction
{
  /// <inheritdoc cref="GallaTor.Domain.Repositories.BaseRepository.BaseRepository(IRepositoryServicesAggregate, string, string)" />
  public PermissionRepository(IRepositoryServicesAggregate services)
    : base(services, LordarenDatabases.InfraElevage, "auth.PERMISSIONS")
  {
  } // ctor


  /// <summary>
  /// Charger une entité de la BD via sa clé primaire.
  /// </summary>
  /// <param name="id">Clé du record à charger.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <remarks>
  /// Utiliser la requête suivante pour récupérer le nom de la ressource libellé (affiché à l'utilisateur) : <br/>
  /// <code>
  /// SELECT R.Code as RessourceCode FROM auth.RESSOURCES R WHERE (PERMISSIONS.RessourceId = RESSOURCES.Id)
  /// </code>
  /// </remarks>
  public async Task<Permission?> GetByIdAsync(PermissionId id, CancellationToken cancellationToken)
  {
    // The inner join returns a permission only if its resource exists. RessourceCode is a joined
    // column, not a column of the permissions table.
    var sql =
      $@"SELECT p.*, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id)
                     WHERE (p.Id = @PermId);".Flatten();

    // When no row matches, the record is null, and that null is what BuildEntity receives.
    var record = await this.DB.QueryFirstOrDefaultAsync(sql, new
    {
      PermId = id.PermId,
    }, cancellationToken: cancellationToken);

    return this.BuildEntity(record);
  } // method: GetByIdAsync


  /// <summary>
  /// Permet de récupérer toutes les permissions de l'application. C'est pratique pour les vues d'administration. (Ex pour afficher
  /// un tableau.)
  /// </summary>
  /// <param name="cancellationToken"></param>
  /// <returns></returns>
  public async Task<IReadOnlyCollection<Permission>> GetAllAsync(CancellationToken cancellationToken)
  {
    // There is no ORDER BY, so the order of the returned list is not fixed.
    var sql = $@"SELECT p.*, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id);".Flatten();

    // With no permissions, this gives an empty read-only collection, not null.
    var records = await this.DB.QueryAsync(sql, cancellationToken: cancellationToken);

    var list = this.BuildEntities(records);

    return list.AsReadOnly();
  } // method: GetAllAsync


  #region Crud

  /// <summary>
  /// Insérer un record.
  /// </summary>
  /// <param name="entity">Record à insérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <exception cref="ArgumentNullException">Si paramètre manquants.</exception>
  /// <exception cref="InvalidDataException">Si certaines valeurs de la donnée sont invalides. (Message contient détails.)</exception>
  /// <exception cref="InvalidOperationException">En cas d'erreur d'opération de BD. (Message contient détails.)</exception>
  /// <remarks>
  /// Le paramètre <paramref name="entity"/> sera considéré comme valide lorsque les valeurs suivants seront définies : <br/>
  ///   - `RolId` <br/>
  ///   - `RessId` <br/>
  /// </remarks>
  public async Task<bool> InsertAsync(Permission entity, CancellationToken cancellationToken)
  {
    // Checks and exceptions come from the base repository. This method only passes the call
    // through.
    var ret = await this.InternalInsertAsync(entity, cancellationToken);
    return ret;
  } // method: InsertAsync

  /// <summary>
  /// Insérer un record.
  /// </summary>
  /// <param name="entity">Record à insérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns>Valeur de la clé primaire insérée.</returns>
  /// <exception cref="ArgumentNullException">Si paramètre manquant.</exception>
  /// <exception cref="InvalidDataException">Si certaines valeurs de la donnée sont invalides. (Message contient détails.)</exception>
  /// <exception cref="InvalidOperationException">En cas d'erreur d'opération de BD. (Message contient détails.)</exception>
  /// <remarks>
  /// Le paramètre <paramref name="entity"/> sera considéré comme valide lorsque les valeurs suivants seront définies : <br/>
  ///   - `RolId` <br/>
  ///   - `RessId` <br/>
  /// </remarks>
  public async Task<PermissionId?> InsertGetKeyAsync(Permission entity, CancellationToken cancellationToken)
  {
    // The returned key is null when the base insert yields no key. InsertGetEntityAsync relies on
    // that null to roll back.
    var ret = await this.InternalInsertGetKeyAsync(entity, cancellationToken);
    return ret;
  } // method: InsertGetKeyAsync


  /// <summary>
  /// Insérer un record et retourner l'entité insérée.
  /// </summary>
  /// <param name="entity">Entity à insérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <remarks>
  /// Le paramètre <paramref name="entity"/> sera considéré comme valide lorsque les valeurs suivants seront définies : <br/>
  ///   - `RolId` <br/>
  ///   - `RessId` <br/>
  /// </remarks>
  public async Task<Permission?> InsertGetEntityAsync(Permission entity, CancellationToken cancellationToken)
  {
    // The insert and the read-back share one transaction. If the new row cannot be read back, the
    // rollback also undoes the insert, so the caller never gets null while a row stays written.
    var trUid = this.BeginTransaction();
    try
    {
      var key = await this.InternalInsertGetKeyAsync(entity, cancellationToken);
      if (key is null)
      {
        this.RollbackTransaction(trUid);
        return null;
      } // if

      // The entity is reloaded rather than returned as given, because only the query with the join
      // fills RessourceCode. Because of the inner join, a RessourceId with no row in
      // auth.RESSOURCES makes this return null, and the insert is rolled back.
      var rec = await this.GetByIdAsync(key, cancellationToken);
      if (rec is null)
      {
        this.RollbackTransaction(trUid);
        return null;
      } // if

      // The commit happens only after both the write and the reload have succeeded.
      this.CommitTransaction(trUid);

      return rec;
    } // try
    catch (Exception ex)
    {
      // Exceptions are logged and turned into null, so callers see a database error the same way
      // as a failed insert.
      this.Logger.LogError(ex, "Une exception s'est produite : {Message}", ex.Message);
      this.RollbackTransaction(trUid);
      return null;
    } // catch

  } // method: InsertGetEntityAsync


  /// <summary>
  /// Mettre à jour un record.
  /// </summary>
  /// <param name="entity">Données à mettre à jour (ou-à insérer si record non encore créer).</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <exception cref="ArgumentNullException">Si paramètre manquants.</exception>
  /// <exception cref="InvalidDataException">Si certaines valeurs de la donnée sont invalides. (Message contient détails.)</exception>
  /// <exception cref="InvalidOperationException">En cas d'erreur d'opération de BD. (Message contient détails.)</exception>
  /// <remarks>
  /// Le paramètre <paramref name="entity"/> sera considéré comme valide lorsque les valeurs suivants seront définies : <br/>
  ///   - `RolId` <br/>
  ///   - `RessId` <br/>
  /// </remarks>
  public async Task<bool> UpdateAsync(Permission entity, CancellationToken cancellationToken)
  {
    var ret = await this.InternalUpdateAsync(entity, cancellationToken);
    return ret;
  } // method: UpdateAsync


  /// <summary>
  /// Mettre à jour un record, et retourner le record mis à jour.
  /// </summary>
  /// <param name="entity">Données à mettre à jour.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <remarks>
  /// Le paramètre <paramref name="entity"/> sera considéré comme valide lorsque les valeurs suivants seront définies : <br/>
  ///   - `RolId` <br/>
  ///   - `RessId` <br/>
  /// </remarks>
  public async Task<Permission?> UpdateGetEntityAsync(Permission entity, CancellationToken cancellationToken)
  {
    // The update and its read-back share one transaction, so a failed reload rolls back the update
    // as well.
    var trUid = this.BeginTransaction();
    try
    {
      var ok = await this.InternalUpdateAsync(entity, cancellationToken);
      if (!ok)
      {
        this.RollbackTransaction(trUid);
        return null;
      } // if

      // The read runs inside the open transaction, so it sees the row as just updated, before the
      // commit.
      var rec = await this.GetByIdAsync(entity.Id, cancellationToken);
      if (rec is null)
      {
        this.RollbackTransaction(trUid);
        return null;
      } // if

      // Commit only once the reloaded entity is in hand, so a null result never leaves a
      // half-applied change.
      this.CommitTransaction(trUid);

      return rec;
    } // try
    catch (Exception ex)
    {
      // As for the insert, any exception is logged, rolled back and reported only as null.
      this.Logger.LogError(ex, "Une exception s'est produite : {Message}", ex.Message);
      this.RollbackTransaction(trUid);
      return null;
    } // catch
  } // method: UpdateGetEntityAsync


  /// <summary>
  /// Supprimer un record de la BD.
  /// </summary>
  /// <param name="id">ID du record à supprimer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns>True si supprimé.</returns>
  public async Task<bool> DeleteAsync(PermissionId id, CancellationToken cancellationToken)
  {
    // The result is true only when the base delete reports that the row was removed.
    var ret = await this.InternalDeleteAsync(id, cancellationToken);
    return ret;
  } // method: DeleteAsync


  #endregion // Crud


  #region Validation

  /// <summary>
  /// Retourner si une permission existe pour un rôle et une action.
  /// </summary>
  /// <param name="roleId">Rôle à considérer.</param>
  /// <param name="ressourceId">Ressource à considérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  public async Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken)
  {
    // Same as the overload below with no record to omit, which fits a check before an insert.
    var ret = await this.PermissionExistsAsync(roleId, ressourceId, null, cancellationToken);
    return ret;
  } // method: PermissionExistsAsync

  /// <summary>
  /// Retourner si une permission existe pour un rôle et une action.
  /// </summary>
  /// <param name="roleId">Rôle à considérer.</param>
  /// <param name="ressourceId">Ressource à considérer.</param>
  /// <param name="omitPermissionId">Optionnellement, une permission à omettre de la recherche. (Utilisé pour valider
  ///   s'il existe une permission pour un modèle sauf pour le record courant.)</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  public async Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, PermissionId? omitPermissionId, CancellationToken cancellationToken)
  {
    int rolId = roleId.RolId;
    int resId = ressourceId.RessId;
    // -1 stands for "omit nothing": with no permission to omit, the filter Id <> -1 keeps every
    // row, as long as no record has Id -1.
    int omitId = -1;
    if (omitPermissionId is not null)
    {
      omitId = omitPermissionId.PermId;
    } // if

    // Only zero versus non-zero matters. Passing the current permission's Id lets an update check
    // for a duplicate role/resource pair without counting the record itself.
    var sql = $@"SELECT COUNT(*) FROM {this.SqlTableName}
                     WHERE ((RoleId = @rolId)
                        AND (RessourceId = @resId)
                        AND (Id <> @omitId));".Flatten();

    // Dapper binds rolId, resId and omitId by name to the @ parameters of the query.
    var count = await this.DB.ExecuteScalarAsync<int>(sql, new 
    { 
      rolId = rolId,
      resId = resId,
      omitId = omitId
    }, cancellationToken: cancellationToken);

    // Any count above zero, including more than one duplicate, gives true.
    if (count == 0) return false;
    return true;
  } // method: PermissionExistsAsync

  #endregion // Validation

  /// <summary>
  /// Récupérer une permission pour un rôle et une ressource.
  /// </summary>
  /// <param name="roleId">Rôle à considérer.</param>
  /// <param name="ressourceId">Ressource à considérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  /// <remarks>
  /// Utiliser la requête suivante pour récupérer le nom de la ressource libellé (affiché à l'utilisateur) : <br/>
  /// <code>
  /// SELECT R.Code as RessourceCode FROM auth.RESSOURCES R WHERE (PERMISSIONS.RessourceId = RESSOURCES.Id)
  /// </code>
  /// </remarks>
  public async Task<Permission?> GetByRoleRessourceAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken)
  {
    // Only the first matching row is used. PermissionExistsAsync is what keeps a role/resource
    // pair to one permission.
    var sql =
      $@"SELECT p.*, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id)
                     WHERE ((p.RoleId = @RolId) AND (p.RessourceId = @RessId));".Flatten();

    var record = await this.DB.QueryFirstOrDefaultAsync(sql, new
    {
      RolId = roleId.RolId,
      RessId = ressourceId.RessId,
    }, cancellationToken: cancellationToken);

    return this.BuildEntity(record);
  } // method: GetByRoleRessourceAsync



  /// <summary>
  /// Récupérer toutes les permissions pour un rôle.
  /// </summary>
  /// <param name="roleId">Rôle à considérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  public async Task<IReadOnlyCollection<Permission>> GetAllByRoleAsync(RoleId roleId, CancellationToken cancellationToken)
  {
    // Permissions whose resource is missing from auth.RESSOURCES are left out of this list.
    var sql = $@"SELECT p.*, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id)
                     WHERE p.RoleId = @RolId;".Flatten();

    var records = await this.DB.QueryAsync(sql, new
    {
      RolId = roleId.RolId,
    }, cancellationToken: cancellationToken);

    return this.BuildEntities(records).AsReadOnly();
  } // method: GetAllByRoleAsync


  /// <summary>
  /// Récupérer toutes les permissions pour une ressource.
  /// </summary>
  /// <param name="ressourceId">Ressource à considérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  public async Task<IReadOnlyCollection<Permission>> GetAllByRessourceAsync(RessourceId ressourceId, CancellationToken cancellationToken)
  {
    // The columns are selected with * over both tables, not p.*, so each record also carries the
    // auth.RESSOURCES columns next to RessourceCode.
    var sql = $@"SELECT *, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id)
                     WHERE p.RessourceId = @RessId;".Flatten();

    var records = await this.DB.QueryAsync(sql, new
    {
      RessId = ressourceId.RessId,
    }, cancellationToken: cancellationToken);

    return this.BuildEntities(records).AsReadOnly();
  } // method: GetAllByRessourceAsync


  /// <summary>
  /// Récupérer toutes les permissions pour un utilisateur et une application.
  /// </summary>
  /// <param name="userId">Utilisateur à considérer.</param>
  /// <param name="applicationId">Application à considérer.</param>
  /// <param name="cancellationToken">Token d'annulation de la requête.</param>
  /// <returns></returns>
  public async Task<IReadOnlyCollection<Permission>> GetAllForAppAndUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken)
  {
    // The user reaches permissions through USER_ROLES, and only roles of the given application
    // count. A permission is returned once for each matching USER_ROLES row.
    var sql = $@"SELECT p.*, r.Code AS RessourceCode
                     FROM {this.SqlTableName} p
                     INNER JOIN auth.RESSOURCES r ON (p.RessourceId = r.Id)
                     INNER JOIN auth.ROLES ro ON (p.RoleId = ro.Id)
                     INNER JOIN auth.USER_ROLES ur ON (ur.RoleId = ro.Id)
                     WHERE ur.UserId = @UsrId and ro.ApplicationId = @AppId;".Flatten();

    // The parameter names must match @UsrId and @AppId in the query, because Dapper binds by name.
    var records = await this.DB.QueryAsync(sql, new
    {
      UsrId = userId.UsrId,
      AppId = applicationId.AppId,
    }, cancellationToken: cancellationToken);

    return this.BuildEntities(records).AsReadOnly();
  } // method: GetAllForAppAndUserAsync

} // class
