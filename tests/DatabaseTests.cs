/*
 * Checks the first database check on a fresh folder: it reports creation, a second check reports
 * none, each schema has its .db file, and the seeded application and system user hold the expected
 * values.
 */
using Lordaren.Authentication.Repositories;
using Lordaren.InfraElevage.Data;

namespace Lordaren.InfraElevage.Tests;

/// <summary>The checker creates the database once, with its seed rows.</summary>
public class DatabaseTests : DatabaseTest
{
    [Fact]
    public async Task Checker_creates_schemas_and_seed_rows_once()
    {
        Assert.True(Created);
        // The base class already ran the checker once, so this second run finds the database in
        // place and returns false.
        Assert.False(await new InfraElevageDataChecker(Provider).CheckDatabaseAsync());
        foreach (var schema in new[] { "auth", "process", "majic", "maj" })
        {
            Assert.True(File.Exists(Path.Combine(Folder, $"InfraElevage.{schema}.db")), schema);
        }

        var application = await Get<IApplicationRepository>().GetByIdAsync(new ApplicationId(1), None);
        Assert.Equal(("JobRunner", "JOB_RUNNER"), (application!.Nom, application.Code));

        var users = Get<IUserRepository>();
        var system = await users.GetByLoginAsync(Settings.SysUserLogin, None);
        Assert.Equal(2, system!.Id!.UsrId);
        Assert.Equal((Settings.SysUserLogin, Settings.SysUserCourriel, true, true), (system.NomCourt, system.Courriel, system.IsAdministrator, system.Active));
        Assert.True(await users.VerifyPasswordAsync(system.Id, Settings.SysUserPassword, None));
        // Differs from the seeded password only in the case of its first letter, so the check is
        // case-sensitive.
        Assert.False(await users.VerifyPasswordAsync(system.Id, "systeme#1", None));
    }
}
