using Lordaren.Core.Security;
using Lordaren.InfraElevage.Data;
using Lordaren.InfraElevage.Example;
using Microsoft.Extensions.DependencyInjection;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Each test gets its own database, created by the checker in a folder of its own, with the library
/// registered as the example host does; repositories come from one DI scope.
/// </summary>
public abstract class DatabaseTest : IAsyncLifetime
{
    protected static readonly SystemSettings Settings = new() { SysUserLogin = "L'ADMIN", SysUserPassword = "Systeme#1", SysUserCourriel = "systeme@test.local" };
    protected static readonly CancellationToken None = CancellationToken.None;

    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "infraelevage-tests", Guid.NewGuid().ToString("N"));
    private IServiceScope? _scope;

    protected ServiceProvider Provider { get; private set; } = null!;

    /// <summary>Whether the checker created the database for this test.</summary>
    protected bool Created { get; private set; }

    protected string StoragePath => Path.Combine(Folder, "versions");

    public async Task InitializeAsync()
    {
        Provider = InfraElevageHost.BuildServices(Folder, Settings, StoragePath);
        Created = await new InfraElevageDataChecker(Provider).CheckDatabaseAsync();
        _scope = Provider.CreateScope();
    }

    /// <summary>A repository (or service) of the test's scope.</summary>
    protected T Get<T>() where T : notnull => _scope!.ServiceProvider.GetRequiredService<T>();

    public async Task DisposeAsync()
    {
        _scope?.Dispose();
        await Provider.DisposeAsync();
        Directory.Delete(Folder, recursive: true);
    }
}
