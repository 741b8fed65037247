/*
 * Adds to the CRUD operations on application versions lookups by application and version string,
 * the latest version of an application, and a version's files.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Gestionnaire des versions d'applications et de leurs fichiers.
/// </summary>
public interface IAppVersionsRepository : ICrudWithUserRepository<AppVersion, AppVersionId>
{
    /// <summary>
    /// Returns null when the application has no version with that string.
    /// </summary>
    Task<AppVersion?> GetByAppAndVersionAsync(ApplicationId applicationId, string version, CancellationToken cancellationToken);

    /// <summary>
    /// releaseOnly limits the search to release versions; returns null when nothing matches.
    /// </summary>
    Task<AppVersion?> GetLatestByAppIdAsync(ApplicationId applicationId, bool releaseOnly, CancellationToken cancellationToken);

    /// <summary>
    /// Returns the files of one version as a read-only collection.
    /// </summary>
    Task<IReadOnlyCollection<AppFile>> GetFilesAsync(AppVersionId id, CancellationToken cancellationToken);
}
