using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Gestionnaire des fichiers des versions d'applications.
/// </summary>
public interface IAppFilesRepository : ICrudWithUserRepository<AppFile, AppFileId>
{
}
