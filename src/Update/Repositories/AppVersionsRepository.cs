/*
 * Stores application versions in maj.APPVERSIONS together with their files in maj.APPFILES from
 * one repository. Reads load the version row through the base repository, then attach its files
 * with GetFilesAsync, one query per version. InsertGetKeyAsync writes the version and every file
 * in one transaction and a session carrying the user ID, rolling back on any failure. DeleteAsync
 * removes the version row and its directory under the update storage path, committing only if no
 * step fails or throws.
 */
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;
using Lordaren.Apps.BackendApi;
using Lordaren.Core.Data;
using GallaTor.Data;
using GallaTor.Data.Repositories;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Extensions;
using Semver;
using Lordaren.InfraElevage.Update.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.IO.Abstractions;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <inheritdoc cref="IAppVersionsRepository"/>
public class AppVersionsRepository : RootUpdatableWithUserRepository<AppVersion, AppVersionId, AppVersionModel, AppVersionModelKey>, IAppVersionsRepository
{
    #region Attributes

    /// <summary>
    /// Name of the files table, used both for the insert mapping and, through BuildDbObjectName,
    /// for the files query.
    /// </summary>
    private readonly string _appFilesTable;
    /// <summary>
    /// Generates INSERT statements for AppFileModel rows in the files table, since the base
    /// repository is bound to maj.APPVERSIONS.
    /// </summary>
    private readonly TableMapping<AppFileModel, AppFileModelKey> _appFilesTableMapping;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="AppVersionsRepository"/> class.
    /// </summary>
    /// <param name="services">Aggrégateur de services liés aux accès aux données.</param>
    public AppVersionsRepository(IRepositoryServicesAggregate services)
        : base(services, LordarenDatabases.InfraElevage, "maj.APPVERSIONS")
    {
        _appFilesTable = "maj.APPFILES";

        // Built once here so that each file insert reuses the same mapping.
        _appFilesTableMapping = base.GetTableMapping<AppFileModel, AppFileModelKey>(_appFilesTable);
    }

    /// <inheritdoc cref="ISingleGetOperationsRepository{TEntity, TEntityId}.GetByIdAsync(TEntityId, CancellationToken)"/>
    public async Task<AppVersion?> GetByIdAsync(AppVersionId id, CancellationToken cancellationToken)
    {
        // Chargement de la version de l'application
        var appVersion = await InternalGetByIdAsync(id, cancellationToken);
        // A missing version returns null without querying the files table.
        if (appVersion == null)
        {
            return null;
        }

        // Chargement des fichiers
        appVersion.Files = await GetFilesAsync(id, cancellationToken);

        return appVersion;
    }

    /// <inheritdoc cref="ISingleGetOperationsRepository{TEntity, TEntityId}.GetAllAsync(CancellationToken)"/>
    public async Task<IReadOnlyCollection<AppVersion>> GetAllAsync(CancellationToken cancellationToken)
    {
        var appVersions = await InternalGetAllAsync(cancellationToken);
        // No versions means nothing to attach, so the empty collection is returned as is.
        if (appVersions.Count == 0)
        {
            return appVersions;
        }
        
        foreach(var appVersion in appVersions)
        {
            // One files query runs per version, so the cost grows with the number of versions.
            appVersion.Files = await GetFilesAsync(appVersion.Id!, cancellationToken);
        }

        return appVersions;
    }

    /// <summary>
    /// Finds one version of one application by a text match on Version, without parsing it as a
    /// semantic version, and returns it without its files.
    /// </summary>
    public async Task<AppVersion?> GetByAppAndVersionAsync(ApplicationId applicationId, string version, CancellationToken cancellationToken)
    {
        const string query = """
                             SELECT av.* FROM {0} av
                             WHERE ((av.ApplicationId = @AppId) AND (av.Version = @version));
                             """;
        var sql = query.FormatWith(SqlTableName).Flatten();

        var row = await DB.QuerySingleOrDefaultAsync<AppVersionModel?>(sql, new
        {
            AppId = applicationId.AppId,
            version = version
        },
        cancellationToken: cancellationToken);

        return BuildEntity(row);
    }


    /// <summary>
    /// Returns the highest available version of an application, optionally only among releases,
    /// with its files loaded; null when no version qualifies.
    /// </summary>
    public async Task<AppVersion?> GetLatestByAppIdAsync(ApplicationId applicationId, bool releaseOnly, CancellationToken cancellationToken)
    {
        // Only rows with IsAvailable = 1 are read; the release filter is applied later in memory.
        const string query = """
                             SELECT av.* FROM {0} av
                             WHERE ((av.ApplicationId = @AppId) AND (av.IsAvailable = 1));
                             """;
        var sql = query.FormatWith(SqlTableName).Flatten();
        var appVersions = await DB.QueryAsync<AppVersionModel?>(sql, new { AppId = applicationId.AppId }, cancellationToken: cancellationToken);

        if ((appVersions == null) || (!appVersions.Any()))
        {
            return null;
        }

        var semVersions = new Dictionary<SemVersion, AppVersionModel>();
        foreach(var appVersion in appVersions)
        {
            if (releaseOnly && !appVersion.IsRelease)
            {
                continue;
            }

            // An optional leading lowercase v is accepted, so 'v1.2.0' and '1.2.0' both give
            // 1.2.0; an unparsable string makes Parse throw, and two rows giving the same version
            // make Add throw.
            semVersions.Add(SemVersion.Parse(appVersion.Version, SemVersionStyles.AllowLowerV), appVersion);
        }

        // When releaseOnly is true, every available row may be a non-release, leaving nothing to
        // choose from.
        if (semVersions.Count == 0)
        {
            return null;
        }

        // SortOrderComparer orders by version numbers rather than text, so 1.10.0 beats 1.9.0, and
        // a prerelease such as 1.0.0-beta ranks below 1.0.0.
        var latestVersion = semVersions.Keys.Max(SemVersion.SortOrderComparer);
        var appVersionModel = semVersions[latestVersion!];

        var latestAppVersion = BuildEntity(appVersionModel);
        // Files are loaded only for the chosen version.
        latestAppVersion.Files = await GetFilesAsync(latestAppVersion.Id!, cancellationToken);

        return latestAppVersion;
    }



    /// <inheritdoc cref="IDataInsertWithUser{TEntity, TEntityId}.InsertAsync(TEntity, UserId, CancellationToken)"/>
    public async Task<bool> InsertAsync(AppVersion entity, UserId userId, CancellationToken cancellationToken)
    {
        var newId = await InsertGetKeyAsync(entity, userId, cancellationToken);
        return newId != null;
    }

    /// <inheritdoc cref="IDataInsertWithUser{TEntity, TEntityId}.InsertGetKeyAsync(TEntity, UserId, CancellationToken)"/>
    public async Task<AppVersionId?> InsertGetKeyAsync(AppVersion entity, UserId userId, CancellationToken cancellationToken)
    {
        // The transaction is opened first so the version row and all file rows commit or roll back
        // together.
        var trUid = BeginTransaction();

        var session = DB.StartDbSession();
        // The user ID is put into the session context for the statements run during the insert.
        DB.SetSessionContext("UserID", userId.UsrId);

        try
        {
            // Insertion de la version de l'application
            var insertedAppVersionId = await InternalInsertGetKeyAsync(entity, cancellationToken);
            // On failure the session is closed before the rollback, the same order used on every
            // exit below.
            if (insertedAppVersionId == null)
            {
                Logger.LogError("L'ajout à la base de données d'une nouvelle version d'application ne s'est pas déroulée correctement.");

                DB.CloseDbSession(session);
                RollbackTransaction(trUid);
                return null;
            }

            // Insertion des fichiers de l'application
            foreach (var file in entity.Files)
            {
                // The mapped model has AppVersionId 0, so it is set to the new version key before
                // the insert.
                var appFileModel = Mapper.Map<AppFileModel>(file);
                appFileModel.AppVersionId = insertedAppVersionId.AvId;

                var insert = _appFilesTableMapping.GetInsert(appFileModel);
                var insertCount = await DB.ExecuteAsync(RewriteSqlTableName(insert.SqlText), insert.QueryParameters, cancellationToken: cancellationToken);
                var inserted = insertCount > 0;

                // A single file that affects no row aborts the whole insert, so no version is left
                // with only part of its files.
                if (!inserted)
                {
                    // The logged path omits the folder for root files: '.' with 'app.exe' gives
                    // 'app.exe', while 'bin' gives 'bin/app.exe'.
                    var path = file.FileFullName;
                    if (file.CheminRelatif != ".")
                    {
                        path = $"{file.CheminRelatif}/{file.FileFullName}";
                    }
                    Logger.LogError("L'ajout à la base de données du fichier d'application '{FullName}' ne s'est pas déroulée correctement.", path);

                    DB.CloseDbSession(session);
                    RollbackTransaction(trUid);
                    return null;
                }
            }

            DB.CloseDbSession(session);
            CommitTransaction(trUid);
            return insertedAppVersionId;
        }
        catch (Exception ex)
        {
            // Any exception, including one from the mapper, ends in the same cleanup and a null
            // result.
            Logger.LogError(ex, "Une exception s'est produite : {Message}", ex.Message);

            DB.CloseDbSession(session);
            RollbackTransaction(trUid);
            return null;
        }
    }

    /// <inheritdoc cref="IDataInsertWithUser{TEntity, TEntityId}.InsertGetEntityAsync(TEntity, UserId, CancellationToken)"/>
    public async Task<AppVersion?> InsertGetEntityAsync(AppVersion entity, UserId userId, CancellationToken cancellationToken)
    {
        // The new version is reloaded after the commit so the returned entity reflects what was
        // stored, files included.
        var newId = await InsertGetKeyAsync(entity, userId, cancellationToken);
        if (newId == null)
        {
            return null;
        }

        var newEntity = await GetByIdAsync(newId, cancellationToken);

        return newEntity;
    }



    /// <inheritdoc cref="IDataDelete{TEntityId}.DeleteAsync(TEntityId, CancellationToken)"/>
    public async Task<bool> DeleteAsync(AppVersionId id, CancellationToken cancellationToken)
    {
        // The transaction spans the database delete and the directory removal, so an exception
        // while deleting the directory rolls back the row deletion.
        var transactionGuid = BeginTransaction();

        try
        {
            // Chargement de la version de l'application
            var appVersion = await InternalGetByIdAsync(id, cancellationToken);
            // The version is read before deleting because its ApplicationId and Version are needed
            // afterwards to locate the directory.
            if (appVersion == null)
            {
                Logger.LogError("La version d'application identifiée '{id}' n'a pu être chargée depuis le base de données.", id);
                RollbackTransaction(transactionGuid);
                return false;
            }

            // Chargement de l'application
            var appRepository = ServiceProvider.GetRequiredService<IApplicationRepository>();
            // The application is loaded only for its Code, which names the top directory.
            var application = await appRepository.GetByIdAsync(appVersion.ApplicationId, cancellationToken);
            if (application == null)
            {
                Logger.LogError("L'application identifiée '{ApplicationId}' n'a pu être chargée depuis le base de données.", appVersion.ApplicationId);
                RollbackTransaction(transactionGuid);
                return false;
            }

            // Settings and file system are resolved before the delete, so a missing service throws
            // before any change is made.
            var backendApiSettings = ServiceProvider.GetRequiredService<IOptions<BackendApiSettings>>();
            var fs = ServiceProvider.GetRequiredService<IFileSystem>();

            // Suppression de la version de l'application
            var deleted = await InternalDeleteAsync(id, cancellationToken);
            if (!deleted)
            {
                Logger.LogError("Une erreur s'est produite lors de la suppression de la version d'application identifiée '{id}' dans le base de données.", id);
                RollbackTransaction(transactionGuid);
                return false;
            }

            // Suppression du répertoire physique
            var dirPath = fs.Path.Combine(application.Code, appVersion.Version);
            // The directory is the storage path, then the application code, then the version: code
            // 'ABC' and version '1.2.0' give <storage>/ABC/1.2.0.
            var dirFullPath = fs.Path.Combine(backendApiSettings.Value.UpdateStoragePath, dirPath);
            var dirInfo = fs.DirectoryInfo.New(dirFullPath);
            // A directory that does not exist is not an error; the delete still commits.
            if (dirInfo.Exists)
            {
                dirInfo.Delete(recursive: true);
            }

            CommitTransaction(transactionGuid);
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Une exception s'est produite : {Message}", ex.Message);
            
            RollbackTransaction(transactionGuid);
            return false;
        }
    }


    /// <inheritdoc cref="IDataUpdateWithUser{TEntity}.UpdateAsync(TEntity, UserId, CancellationToken)"/>
    public async Task<bool> UpdateAsync(AppVersion entity, UserId userId, CancellationToken cancellationToken)
    {
        var updated = await InternalUpdateAsync(entity, userId, cancellationToken);
        return updated;
    }

    /// <inheritdoc cref="IDataUpdateWithUser{TEntity}.UpdateGetEntityAsync(TEntity, UserId, CancellationToken)"/>
    public async Task<AppVersion?> UpdateGetEntityAsync(AppVersion entity, UserId userId, CancellationToken cancellationToken)
    {
        var appVersion = await InternalUpdateGetEntityAsync(entity, userId, cancellationToken);
        if (appVersion == null)
        {
            return null;
        }

        // Files are read from the database so the returned entity carries them like the other read
        // methods.
        appVersion.Files = await GetFilesAsync(appVersion.Id!, cancellationToken);

        return appVersion;
    }





    #region Méthodes privées ...

    /// <summary>
    /// Reads all file rows of one version and maps them to AppFile entities through the mapper.
    /// </summary>
    public async Task<IReadOnlyCollection<AppFile>> GetFilesAsync(AppVersionId id, CancellationToken cancellationToken)
    {
        const string query = """
                             SELECT af.* FROM {0} af 
                             WHERE af.AppVersionId = @AvId;
                             """;

        var sql = query.FormatWith(BuildDbObjectName(_appFilesTable)).Flatten();

        var rows = await DB.QueryAsync<AppFileModel>(sql, new { AvId = id.AvId }, cancellationToken: cancellationToken);

        var files = Mapper.MapList<AppFile>(rows);

        return files.AsReadOnly();
    }

    #endregion
}
