using Lordaren.Core.Data;
using GallaTor.Data;
using GallaTor.Data.Repositories;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Extensions;
using Lordaren.InfraElevage.Update.Models;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <inheritdoc cref="IAppFilesRepository"/>
public class AppFilesRepository : BaseCrudWithUserRepository<AppFile, AppFileId, AppFileModel, AppFileModelKey>, IAppFilesRepository
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppFilesRepository"/> class.
    /// </summary>
    /// <param name="services">Aggrégateur de services liés aux accès aux données.</param>
    public AppFilesRepository(IRepositoryServicesAggregate services)
        : base(services, LordarenDatabases.InfraElevage, "maj.APPFILES")
    { }
}
