/*
 * Registers the library's services the way a host application would. It adds one connection string
 * and one set of worker options for the InfraElevage database, a Dapper worker keyed by that
 * database and created once per scope, and a mapper built once from the assembly that holds
 * InfraElevageDataChecker. Each repository is registered under its interface, followed by a file
 * system and settings for application version storage. The provider is built with scope
 * validation, so callers must create a scope before resolving any scoped service.
 */
using System.IO.Abstractions;
using GallaTor.Data;
using GallaTor.Data.Repositories;
using GallaTor.Data.SqlServer;
using GallaTor.Mapping;
using Lordaren.Apps.BackendApi;
using Lordaren.Authentication.Repositories;
using Lordaren.Core.Data;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Auth.Repositories;
using Lordaren.InfraElevage.Data;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Update.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Lordaren.InfraElevage.Example;

/// <summary>
/// La part de l'hôte : enregistre la bibliothèque et ses services comme le ferait une application.
/// </summary>
public static class InfraElevageHost
{
    /// <param name="dataFolder">Dossier des fichiers de la base.</param>
    /// <param name="systemSettings">Compte système créé avec la base.</param>
    /// <param name="updateStoragePath">Racine du stockage des versions d'applications.</param>
    public static ServiceProvider BuildServices(string dataFolder, SystemSettings systemSettings, string updateStoragePath)
    {
        var services = new ServiceCollection();
        // AddLogging with no configure delegate adds the logger factory and ILogger<T> but no
        // providers, so log calls write nowhere unless a provider is added here.
        services.AddLogging();

        // La base et son worker, un par portée
        services.AddSingleton(new SqlServerConnectionString(dataFolder, LordarenDatabases.InfraElevage));
        // Registered under the base type DBWorkerOptions, so anything asking for DBWorkerOptions
        // gets this single instance, which carries the system account.
        services.AddSingleton<DBWorkerOptions>(new InfraElevageDBWorkerOptions(systemSettings));
        // Keyed registration: only a resolution that asks with the LordarenDatabases.InfraElevage
        // key finds this worker, and every such resolution within one scope gets the same
        // instance.
        services.AddKeyedScoped<SqlServerDapperWorker, InfraElevageDapperDataWorker>(LordarenDatabases.InfraElevage);
        // The mapper is built here, once, at registration, from the assembly passed in.
        services.AddSingleton(new Mapper(typeof(InfraElevageDataChecker).Assembly));
        // Scoped like the repositories, so each scope gets its own aggregate.
        services.AddScoped<IRepositoryServicesAggregate, RepositoryServicesAggregate>();

        // Les repositories par leur interface
        services.AddScoped<IApplicationRepository, ApplicationsRepository>();
        // Every repository is scoped, so with ValidateScopes a repository resolved from the root
        // provider throws. If the same interface is registered twice, GetRequiredService returns
        // the last registration.
        services.AddScoped<IRessourceRepository, RessourceRepository>();
        services.AddScoped<IRoleRepository, RoleRepository>();
        services.AddScoped<IPermissionRepository, PermissionRepository>();
        services.AddScoped<IUserRepository, UsersRepository>();
        services.AddScoped<IProgrammesRepository, ProgrammesRepository>();
        services.AddScoped<IElementsRepository, ElementsRepository>();
        services.AddScoped<ITablesRepository, TablesRepository>();
        services.AddScoped<IInstructionsRepository, InstructionsRepository>();
        services.AddScoped<IProgElementsRepository, ProgElementsRepository>();
        services.AddScoped<IJobsRepository, JobsRepository>();
        services.AddScoped<IJobViewsRepository, JobViewsRepository>();
        services.AddScoped<IJobTypesRepository, JobTypesRepository>();
        services.AddScoped<IJobTypeInfosRepository, JobTypeInfosRepository>();
        services.AddScoped<IJobSchedulesRepository, JobSchedulesRepository>();
        services.AddScoped<IAppVersionsRepository, AppVersionsRepository>();
        services.AddScoped<IAppFilesRepository, AppFilesRepository>();

        // Le stockage des versions d'applications
        services.AddSingleton<IFileSystem, FileSystem>();
        // Options.Create wraps this fixed instance as IOptions<BackendApiSettings>. Only
        // UpdateStoragePath is set, so the other settings keep their defaults and never reload.
        services.AddSingleton(Options.Create(new BackendApiSettings { UpdateStoragePath = updateStoragePath }));

        // ValidateScopes makes the container throw when a scoped service is resolved from the root
        // provider or is captured by a singleton.
        return services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
    }
}
