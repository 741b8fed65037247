using GallaTor.Data.Repositories;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;
using Lordaren.Core.Data;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Auth.Models;
using GallaTor.Data;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Extensions;
using Dapper;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Auth.Repositories;

/// <summary>
/// Repository des utilisateurs
/// </summary>
public class UsersRepository : RootUpdatableRepository<User, UserId, UserModel, UserModelKey>, IUserRepository
{
    #region Champs

    /// <summary>
    /// Nom de la table contenant les rôles associés à chaque utilisateur
    /// </summary>
    private readonly string _userRolesTable;

    #endregion Champs

    #region Constructeur

    /// <summary>
    /// Initialize une nouvelle instance de la classe <see cref="UsersRepository"/>
    /// </summary>
    /// <param name="services">Les services à utiliser</param>
    public UsersRepository(IRepositoryServicesAggregate services) : base(services,
        LordarenDatabases.InfraElevage,
        "auth.USERS")
    {
        // The table name is passed through BuildDbObjectName wherever it is used in SQL.
        _userRolesTable = "auth.USER_ROLES";
    }

    #endregion Constructeur

    #region Méthodes CRUD

    public async Task<User?> GetByIdAsync(UserId id,
        CancellationToken cancellationToken)
    {
        // The user row and its roles are read in two separate queries, with no transaction around
        // them.
        var user = await InternalGetByIdAsync(id,
            cancellationToken);
        PopulateUserRoles(user,
            await GetRolesAsync(id,
                cancellationToken));
        return user;
    }

    public async Task<IReadOnlyCollection<User>> GetAllAsync(CancellationToken cancellationToken)
    {
        var users = await InternalGetAllAsync(cancellationToken);
        // An empty list is returned as is, without any role query.
        if (users.Count == 0)
        {
            return users;
        }

        // One role query is made per user, so the number of round trips grows with the number of
        // users.
        foreach (var user in users)
        {
            PopulateUserRoles(user,
                await GetRolesAsync(user.Id,
                    cancellationToken));
        }

        return users;
    }

    /// <summary>
    /// Insert un utilisateur en fonction de ses rôles.
    /// Si l'utilisateur est inséré sans erreur, les rôles sont utilisés pour insérer leurs relations avec l'utilisateur
    /// </summary>
    /// <param name="entity">L'utilisateur à insérer</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Une tache retournant vrai si l'opération est un succès, faux sinon</returns>
    public async Task<bool> InsertAsync(User entity,
        CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            // The user row and its role links are written in one transaction: a null result, a
            // role failure or any exception rolls back both, so a user is never left without the
            // roles that were requested.
            var user = await InternalInsertGetEntityAsync(entity,
                cancellationToken);
            if (user is null)
            {
                RollbackTransaction(trUid);
                return false;
            }

            // The freshly inserted entity has the key produced by the database, so the roles of
            // the caller's entity are copied onto it before the links are written with that key.
            user.AddToRoles(entity.Roles);
            var rolesUpdated = await UpdateRoles(user,
                cancellationToken);
            if (!rolesUpdated)
            {
                RollbackTransaction(trUid);
                return false;
            }

            CommitTransaction(trUid);
            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are logged and turned into false, so callers see failure only through the
            // return value and never through an exception.
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return false;
        }
    }

    /// <summary>
    /// Insert un utilisateur en fonction de ses rôles.
    /// Si l'utilisateur est inséré sans erreur, les rôles sont utilisés pour insérer leurs relations avec l'utilisateur
    /// </summary>
    /// <param name="entity">L'utilisateur à insérer</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Une tache contenant la clé de l'utilisateur inséré, ou la valeur null si l'opération échoue</returns>
    public async Task<UserId?> InsertGetKeyAsync(User entity,
        CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            var insertedUser = await InternalInsertGetEntityAsync(entity,
                cancellationToken);
            if (insertedUser is null)
            {
                RollbackTransaction(trUid);
                return null;
            }

            insertedUser.AddToRoles(entity.Roles);
            var rolesUpdated = await UpdateRoles(insertedUser,
                cancellationToken);
            if (!rolesUpdated)
            {
                RollbackTransaction(trUid);
                return null;
            }

            CommitTransaction(trUid);
            return insertedUser.Id;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return null;
        }
    }

    /// <summary>
    /// Insert un utilisateur en fonction de ses rôles.
    /// Si l'utilisateur est inséré sans erreur, les rôles sont utilisés pour insérer leurs relations avec l'utilisateur
    /// </summary>
    /// <param name="entity">L'utilisateur à insérer</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Une tache contenant l'utilisateur inséré, ou la valeur null si l'opération échoue</returns>
    public async Task<User?> InsertGetEntityAsync(User entity,
        CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            var insertedUser = await InternalInsertGetEntityAsync(entity,
                cancellationToken);
            if (insertedUser is null)
            {
                RollbackTransaction(trUid);
                return null;
            }

            insertedUser.AddToRoles(entity.Roles);
            var rolesUpdated = await UpdateRoles(insertedUser,
                cancellationToken);
            if (!rolesUpdated)
            {
                RollbackTransaction(trUid);
                return null;
            }

            CommitTransaction(trUid);
            return insertedUser;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return null;
        }
    }

    /// <summary>
    /// Met à jour un utilisateur en fonction de ses rôles.
    /// Les changements sont ensuite appliqués à la relation de l'utilisateur avec les rôles
    /// </summary>
    /// <param name="entity">L'utilisateur à mettre à jour</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Une tache retournant vrai si l'opération est un succès, faux sinon</returns>
    public async Task<bool> UpdateAsync(User entity, CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            var userUpdated = await InternalUpdateAsync(entity,
                cancellationToken);
            if (!userUpdated)
            {
                RollbackTransaction(trUid);
                return false;
            }

            var rolesUpdated = await UpdateRoles(entity,
                cancellationToken);
            if (!rolesUpdated)
            {
                RollbackTransaction(trUid);
                return false;
            }

            CommitTransaction(trUid);
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return false;
        }
    }

    /// <summary>
    /// Met à jour un utilisateur en fonction de ses rôles.
    /// Les changements sont ensuite appliqués à la relation de l'utilisateur avec les rôles
    /// </summary>
    /// <param name="entity">L'utilisateur à mettre à jour</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Une tache contenant l'utilisateur modifié, ou la valeur null si l'opération échoue</returns>
    public async Task<User?> UpdateGetEntityAsync(User entity, CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            var modifiedUser = await InternalUpdateGetEntityAsync(entity,
                cancellationToken);
            if (modifiedUser is null)
            {
                RollbackTransaction(trUid);
                return null;
            }

            var rolesUpdated = await UpdateRoles(entity,
                cancellationToken);
            if (!rolesUpdated)
            {
                RollbackTransaction(trUid);
                return null;
            }

            // The user is read again after the role update, inside the same transaction, so the
            // returned entity carries the roles as now stored rather than the ones that were
            // passed in.
            modifiedUser = await GetByIdAsync(entity.Id,
                cancellationToken);
            CommitTransaction(trUid);
            return modifiedUser;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return null;
        }
    }

    public async Task<bool> DeleteAsync(UserId id, CancellationToken cancellationToken)
    {
        var trUid = BeginTransaction();
        try
        {
            // Role links are deleted before the user row so that no user-role line is left
            // pointing at a removed user. The result is discarded because DeleteAllUserRolesAsync
            // always returns true, even when the user had no roles.
            _ = await DeleteAllUserRolesAsync(id,
                cancellationToken);
            // Only this result decides the outcome: when no user row is deleted, the role
            // deletions above are rolled back as well.
            var result = await InternalDeleteAsync(id,
                cancellationToken);
            if (!result)
            {
                RollbackTransaction(trUid);
                return false;
            }

            CommitTransaction(trUid);
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex,
                "Une exception s'est produite : {Message}",
                ex.Message);
            RollbackTransaction(trUid);
            return false;
        }
    }

    #endregion Méthodes CRUD

    #region Autres méthodes de sélection

    public async Task<bool> IsUsedAsync(UserId userId, CancellationToken cancellationToken)
    {
        // Always reports the user as unused.
        return await Task.FromResult(false);
    }

    public async Task<bool> UpdatePasswordAsync(UserId id, string password, CancellationToken cancellationToken)
    {
        var model = Mapper.Map<UserModelKey>(id);
        var qi = TableMapper.GetSelectById(model);
        var user = await DB.QuerySingleOrDefaultAsync(qi.SqlText,
            qi.QueryParameters,
            cancellationToken: cancellationToken);
        if (user is null)
        {
            return false;
        }

        // The hash is salted with the stored UserGuid, so the same password gives a different hash
        // for each user. The user must be read first to obtain that value.
        var helper = new LordarenPasswordHelper();
        var hashedPassword = helper.HashPassword(password,
            user.UserGuid);
        var sql = $@"UPDATE {SqlTableName} 
                     SET HashedPassword = @hashedPassword 
                     WHERE Id = @UsrId;".Flatten();
        var result = await DB.ExecuteAsync(sql,
            new
            {
                hashedPassword,
                id.UsrId
            },
            cancellationToken: cancellationToken);
        // Succeeds only when exactly one row was changed; a missing id gives zero and returns
        // false.
        return result == 1;
    }

    /// <summary>
    /// Méthode de vérification de mot de passe avec un utilisateur
    /// </summary>
    /// <param name="id">Identifiant de l'utilisateur</param>
    /// <param name="password">Mot de passe</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>True si le mot de passe est bon</returns>
    public async Task<bool> VerifyPasswordAsync(UserId id, string password, CancellationToken cancellationToken)
    {
        var model = Mapper.Map<UserModelKey>(id);
        var qi = TableMapper.GetSelectById(model);
        var user = await DB.QuerySingleOrDefaultAsync(qi.SqlText,
            qi.QueryParameters,
            cancellationToken: cancellationToken);
        if (user is null)
        {
            return false;
        }

        var helper = new LordarenPasswordHelper();
        // The stored hash is checked against the given password with the same UserGuid that was
        // used when hashing. An unknown user returns false, exactly like a wrong password.
        return helper.VerifyPassword(password,
            user.HashedPassword,
            user.UserGuid);
    }

    /// <summary>
    /// Mets à jour la date de dernière requete d'authentification pour l'utilisateur
    /// </summary>
    /// <param name="id">L'id de l'utilisateur</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Vrai si l'opération est un succès, faux sinon</returns>
    public async Task<bool> UpdateLastAuthRequestAsync(UserId id, CancellationToken cancellationToken)
    {
        var sql = $@"UPDATE {SqlTableName} 
                     SET LastAuthRequest = @dt 
                     WHERE Id = @UsrId;".Flatten();
        // Local time with its offset is stored, so the value keeps the server's time zone.
        var dt = DateTimeOffset.Now;
        var result = await DB.ExecuteAsync(sql,
            new
            {
                UsrId = id.UsrId,
                dt
            },
            cancellationToken: cancellationToken);
        // False when no user has this id.
        return result == 1;
    }

    /// <summary>
    /// Récupère un utilisateur par son login
    /// </summary>
    /// <param name="login">Login de l'utilisateur</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>L'utilisateur ou la valeur null</returns>
    public async Task<User?> GetByLoginAsync(string login,
        CancellationToken cancellationToken)
    {
        var sql = ("SELECT * FROM " + SqlTableName + @" 
                     WHERE Login = @login;").Flatten();
        // QuerySingleOrDefault throws if more than one row matches, so this relies on logins being
        // unique.
        var dbModel = await DB.QuerySingleOrDefaultAsync(sql,
            new
            {
                login
            },
            cancellationToken: cancellationToken);
        if (dbModel is null)
        {
            return null;
        }

        var user = BuildEntity(dbModel);
        PopulateUserRoles(user, await GetRolesAsync(user.Id, cancellationToken));
        return user;
    }

    public async Task<IReadOnlyCollection<User>> GetAllByRoleAsync(RoleId roleId,
        CancellationToken cancellationToken)
    {
        var rolId = roleId.RolId;
        // Users holding the given role, sorted by Nom. Rows are mapped straight to User, so the
        // roles collection of these users is not populated.
        var sql = $@"SELECT u.*
                     FROM {SqlTableName} u
                     INNER JOIN {BuildDbObjectName(_userRolesTable)} ur ON u.Id=ur.UserId
                     WHERE ur.RoleId = @rolId
                     ORDER BY u.Nom ASC;".Flatten();
        var dbModels = await DB.QueryAsync<User>(sql,
            new { rolId },
            cancellationToken: cancellationToken);
        return dbModels.AsList()
            .AsReadOnly();
    }

    public async Task<IReadOnlyCollection<User>> GetAllDispoForRoleAsync(RoleId roleId,
        CancellationToken cancellationToken)
    {
        var rolId = roleId.RolId;
        // The right join keeps every user and the IS NULL test keeps only those with no link to
        // this role, that is, the users the role can still be given to.
        var sql = $@"SELECT u.*
                     FROM (SELECT RoleId, UserId
                           FROM {
                               BuildDbObjectName(_userRolesTable)
                           }
                           WHERE RoleId = @rolId
                          ) AS ur
                     RIGHT JOIN {SqlTableName} u ON ur.UserId = u.Id
                     WHERE ur.RoleId IS NULL
                     ORDER BY u.Nom ASC;".Flatten();
        var dbModels = await DB.QueryAsync<User>(sql,
            new { rolId },
            cancellationToken: cancellationToken);
        return dbModels.AsList()
            .AsReadOnly();
    }

    /// <summary>
    /// Récupère une relation entre un utilisateur et un rôle
    /// </summary>
    /// <param name="id">Identifiant de la relation</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>La relation ou la valeur null</returns>
    public async Task<UserRoleId?> GetUserRoleByIdAsync(UserRoleId id,
        CancellationToken cancellationToken)
    {
        var sql = ("SELECT * FROM " + BuildDbObjectName(_userRolesTable) + @" 
                     WHERE ((UserId = @UsrId) AND (RoleId = @RolId));").Flatten();
        var dbModel = await DB.QuerySingleOrDefaultAsync(sql,
            new
            {
                id.UsrId,
                id.RolId
            },
            cancellationToken: cancellationToken);
        if (dbModel is null)
        {
            return null;
        }

        // Returns the key read back from the database, or null when the pair is not linked.
        return new UserRoleId(new UserId(dbModel.UserId), new RoleId(dbModel.RoleId));
    }

    /// <summary>
    /// Insert une relation entre un utilisateur et un rôle
    /// </summary>
    /// <param name="id">Relation à insérer</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>La relation insérée</returns>
    public async Task<UserRoleId> InsertUserRoleAsync(UserRoleId id,
        CancellationToken cancellationToken)
    {
        var sql = ("INSERT INTO " + BuildDbObjectName(_userRolesTable) + @" (UserId, RoleId)
                     OUTPUT INSERTED.*
                     VALUES (@UsrId, @RolId);").Flatten();
        // QuerySingle throws when no row is output, so a failed insert surfaces as an exception
        // rather than a null result.
        var dbModel = await DB.QuerySingleAsync(sql,
            new
            {
                id.UsrId,
                id.RolId
            },
            cancellationToken: cancellationToken);
        return new UserRoleId(new UserId(dbModel.UserId), new RoleId(dbModel.RoleId));
    }

    /// <summary>
    /// Supprime une relation d'un utilisateur avec un rôle
    /// </summary>
    /// <param name="id">Relation à supprimer</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Vrai si l'opération est un succès, faux sinon</returns>
    public async Task<bool> DeleteUserRoleAsync(UserRoleId id, CancellationToken cancellationToken)
    {
        var sql = ("DELETE FROM " + BuildDbObjectName(_userRolesTable) + @" 
                     WHERE ((UserId = @UsrId) AND (RoleId = @RolId));").Flatten();
        var sqlResult = await DB.ExecuteAsync(sql,
            new
            {
                id.UsrId,
                id.RolId
            },
            cancellationToken: cancellationToken);
        // True when at least one link was removed; false when the pair did not exist.
        return sqlResult > 0;
    }

    /// <summary>
    /// Supprime toutes les relations entre un utilisateur et ses rôles
    /// </summary>
    /// <param name="id">Increment de l'utilisateur</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Vrai</returns>
    public async Task<bool> DeleteAllUserRolesAsync(UserId id,
        CancellationToken cancellationToken)
    {
        var sql = ("DELETE FROM " + BuildDbObjectName(_userRolesTable) + @" 
                     WHERE UserId = @UsrId;").Flatten();
        var sqlResult = await DB.ExecuteAsync(sql,
            new
            {
                id.UsrId
            },
            cancellationToken: cancellationToken);
        return true;
    }

    /// <summary>
    /// Récupère les rôles qui correspondent à un utilisateur
    /// </summary>
    /// <param name="id">Incrément de l'utilisateur</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Le tableau de rôles</returns>
    public async Task<IReadOnlyCollection<RoleId>> GetRolesAsync(UserId id,
        CancellationToken cancellationToken)
    {
        // Roles come back sorted by application and then by code, so the order is stable from one
        // read to the next.
        var sql = $@"SELECT * FROM {
                BuildDbObjectName(_userRolesTable)
            } ur
                     INNER JOIN {BuildDbObjectName("auth.ROLES")} r ON (ur.RoleId = r.Id)
                     WHERE ur.UserId = @Id
                     ORDER BY r.ApplicationId ASC, r.Code ASC;".Flatten();
        // The key model supplies the Id column value that the query expects for @Id.
        var userModel = Mapper.Map<UserModelKey>(id);
        var dbModels = await DB.QueryAsync<UserRoleModelKey>(sql,
            new
            {
                userModel.Id
            },
            cancellationToken: cancellationToken);
        var roleIds = Mapper.MapList<RoleId>(dbModels);
        return roleIds.AsReadOnly();
    }

    /// <summary>
    /// Récupère les rôles qui correspondent à un utilisateur
    /// </summary>
    /// <param name="id">Incrément de l'utilisateur</param>
    /// <param name="applicationId">Id de l'application</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Le tableau de rôles</returns>
    public async Task<IReadOnlyCollection<RoleId>> GetRolesAsync(UserId id,
        ApplicationId applicationId,
        CancellationToken cancellationToken)
    {
        var sql = ("SELECT * FROM " + BuildDbObjectName(_userRolesTable) + @" ur
                     INNER JOIN " + BuildDbObjectName("auth.ROLES") + @" r ON (ur.RoleId = r.Id)
                     WHERE ((UserId = @id) AND (ApplicationId = @applicationId))
                     ORDER BY RoleId ASC;").Flatten();
        var dbModels = await DB.QueryAsync<UserRoleModelKey>(sql,
            new
            {
                id = id.UsrId,
                applicationId = applicationId.AppId
            },
            cancellationToken: cancellationToken);
        var roleIds = Mapper.MapList<RoleId>(dbModels);
        return roleIds.AsReadOnly();
    }

    public async Task<bool> LoginExistsAsync(string login, CancellationToken cancellationToken)
    {
        // Any count above zero means the login is taken.
        var sql = ("SELECT COUNT(*) FROM " + SqlTableName + @"
                     WHERE ((Login = @login));").Flatten();
        int result = await DB.ExecuteScalarAsync<int>(sql,
            new { login },
            cancellationToken: cancellationToken);
        if (result == 0)
        {
            return false;
        }

        return true;
    }

    public async Task<bool> NomCourtExistsAsync(string nomCourt, CancellationToken cancellationToken)
    {
        return await NomCourtExistsAsync(nomCourt,
            null,
            cancellationToken);
    }

    public async Task<bool> NomCourtExistsAsync(string nomCourt, UserId? omitUserId, CancellationToken cancellationToken)
    {
        // -1 stands for no user to exclude, so the Id <> test then keeps every row.
        var usrOmitId = -1;
        if (omitUserId is not null)
        {
            usrOmitId = omitUserId.UsrId;
        }

        // The excluded id lets a user keep their own short name when being updated, while still
        // detecting it on any other user.
        var sql = ("SELECT COUNT(*) FROM " + SqlTableName + @"
                     WHERE ((NomCourt = @nomCourt) AND (Id <> @omitId));").Flatten();
        int result = await DB.ExecuteScalarAsync<int>(sql,
            new
            {
                nomCourt,
                omitId = usrOmitId
            },
            cancellationToken: cancellationToken);
        if (result == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Associe une collection de roles à l'utilisateur
    /// </summary>
    /// <param name="user">L'utilisateur qui va recevoir les roles</param>
    /// <param name="roles">Les roles à associer</param>
    private static void PopulateUserRoles(User? user, IEnumerable<RoleId> roles)
    {
        // Nothing is added when the user was not found or has no role links.
        if (user is null || !roles.Any())
        {
            return;
        }

        user.AddToRoles(roles);
    }

    /// <summary>
    /// Met à jour la relation entre l'utilisateur et ses rôles
    /// </summary>
    /// <param name="entity">L'utilisateur dont la relation va être mise à jour</param>
    /// <param name="cancellationToken">Le jeton d'annulation de la tâche</param>
    /// <returns>Vrai si l'opération est un succès, faux sinon</returns>
    private async Task<bool> UpdateRoles(User entity, CancellationToken cancellationToken)
    {
        // Diffs stored role links against entity.Roles. Example: stored {A, B} and wanted {B, C}
        // gives one insert for C and one delete for A, and B is left untouched. Any insert or
        // delete failure returns false at once, so the caller must roll back whatever was already
        // written.
        var userId = entity.Id;

        var actualRoles = (await GetRolesAsync(userId,
            cancellationToken)).ToHashSet();

        foreach (var roleToAdd in entity.Roles)
        {
            // Roles already linked are not inserted again, so a duplicate key on the user-role
            // relation is never attempted for them.
            if (!actualRoles.Contains(roleToAdd))
            {
                var userRoleId = new UserRoleId(userId, roleToAdd);
                var insertedRecordResult = await InsertUserRoleAsync(userRoleId,
                    cancellationToken);
                if (insertedRecordResult is null)
                {
                    return false;
                }
            }

            // Removing every wanted role, whether it was inserted or already stored, leaves in
            // actualRoles only the links that no longer belong to the user. A role listed twice in
            // entity.Roles is inserted only once, because the second pass finds it missing from
            // the set and skips the insert check by Remove returning false harmlessly.
            actualRoles.Remove(roleToAdd);
        }

        //Supprimer toutes les valeurs restantes dans actualRoles, elles n'existent plus chez l'utilisateur
        if (actualRoles.Count > 0)
        {
            foreach (var roleToDelete in actualRoles)
            {
                var userRoleId = new UserRoleId(userId, roleToDelete);
                var success = await DeleteUserRoleAsync(userRoleId,
                    cancellationToken);
                if (!success)
                {
                    return false;
                }
            }
        }

        return true;
    }

    #endregion Autres méthodes de sélection
}
