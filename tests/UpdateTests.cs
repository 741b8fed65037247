/*
 * Tests the version and file repositories against a database by inserting, reading, updating and
 * deleting versions of one application, with the files attached to each version. Each test builds
 * its entities with the two factory helpers below and checks the results through the repository
 * APIs. The tests cover several behaviours: audit users, lookup by application and version,
 * picking the latest version in semantic order, rollback when a file insert fails, and removal of
 * a version's storage folder.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Update.Entities;
using GallaTor.Domain.Update.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;
using Lordaren.InfraElevage.Update.Repositories;

namespace Lordaren.InfraElevage.Tests;

/// <summary>Application versions with their files, and app files.</summary>
public class UpdateTests : DatabaseTest
{
    /// <summary>
    /// Inserts record this user, so the tests expect both UCre and UMaj to be 2 until an update by
    /// user 7 changes UMaj.
    /// </summary>
    private static readonly UserId Publisher = new(2);
    /// <summary>
    /// Every version built by NewVersion belongs to this application unless a test reassigns
    /// ApplicationId, as the other-application case does.
    /// </summary>
    private static readonly ApplicationId JobRunner = new(1);

    private IAppVersionsRepository Versions => Get<IAppVersionsRepository>();

    /// <summary>
    /// The hash is "SHA256:" plus the name, so each file gets a distinct value that the tests can
    /// check, and the default path "." marks a root-level file.
    /// </summary>
    private static AppFile NewFile(string nom, string chemin = ".") => new()
    {
        CheminRelatif = chemin, NomFichier = nom, Extension = ".dll", DateModif = new DateTime(2026, 11, 30, 17, 0, 0), Taille = 123_456, Hash = "SHA256:" + nom
    };

    /// <summary>
    /// Omitting the files argument gives an empty array, which is how the tests make versions
    /// without files.
    /// </summary>
    private static AppVersion NewVersion(string version, bool isRelease = true, bool isAvailable = true, params AppFile[] files) => new()
    {
        ApplicationId = JobRunner, Version = version, IsRelease = isRelease, IsAvailable = isAvailable,
        PublicationDate = new DateTimeOffset(2026, 12, 1, 9, 0, 0, TimeSpan.FromHours(1)), Files = files
    };

    [Fact]
    public async Task Versions_are_published_with_their_files()
    {
        var inserted = await Versions.InsertGetEntityAsync(NewVersion("1.2.0", files: [NewFile("Runner"), NewFile("Outils", "plugins")]), Publisher, None);
        Assert.Equal(("1.2.0", JobRunner, true, 2, 2), (inserted!.Version, inserted.ApplicationId, inserted.IsRelease, inserted.UCre, inserted.UMaj));
        // The names are sorted before comparing, so the assertion does not depend on the order the
        // repository returns rows in.
        Assert.Equal(["Outils", "Runner"], inserted.Files.Select(f => f.NomFichier).Order());
        var file = inserted.Files.Single(f => f.CheminRelatif == "plugins");
        // FileFullName is expected to join the name and extension, so "Outils" and ".dll" give
        // "Outils.dll".
        Assert.Equal(("Outils.dll", 123_456L, "SHA256:Outils", new DateTime(2026, 11, 30, 17, 0, 0)), (file.FileFullName, file.Taille, file.Hash, file.DateModif));

        Assert.True(await Versions.InsertAsync(NewVersion("1.3.0", files: NewFile("Runner")), Publisher, None));
        var betaId = await Versions.InsertGetKeyAsync(NewVersion("1.4.0-beta", isRelease: false), Publisher, None);
        // A version inserted without files reads back with an empty Files collection rather than
        // null.
        Assert.Empty((await Versions.GetByIdAsync(betaId!, None))!.Files);
        // The three versions carry 0, 1 and 2 files, which shows each version loads only its own
        // files.
        Assert.Equal([0, 1, 2], (await Versions.GetAllAsync(None)).Select(v => v.Files.Count).Order());
        var found = await Versions.GetByAppAndVersionAsync(JobRunner, "1.3.0", None);
        Assert.Equal("1.3.0", found!.Version);
        Assert.Null(await Versions.GetByAppAndVersionAsync(JobRunner, "9.9.9", None));

        inserted.IsAvailable = false;
        var updated = await Versions.UpdateGetEntityAsync(inserted, new UserId(7), None);
        // The update keeps the creator (2), stamps the updater (7), and leaves the two attached
        // files in place.
        Assert.Equal((false, 2, 7, 2), (updated!.IsAvailable, updated.UCre, updated.UMaj, updated.Files.Count));
        found.IsRelease = false;
        Assert.True(await Versions.UpdateAsync(found, new UserId(7), None));
        Assert.False((await Versions.GetByIdAsync(found.Id!, None))!.IsRelease);

        var files = Get<IAppFilesRepository>();
        // The total is 3: two files from 1.2.0 and one from 1.3.0.
        Assert.Equal(3, (await files.GetAllAsync(None)).Count);
        Assert.True(await files.DeleteAsync(file.Id!, None));
        // Deleting a file row directly leaves one file on version 1.2.0.
        Assert.Single((await Versions.GetByIdAsync(inserted.Id!, None))!.Files);
    }

    [Fact]
    public async Task Latest_version_in_semantic_order()
    {
        Assert.Null(await Versions.GetLatestByAppIdAsync(JobRunner, false, None));
        await Versions.InsertAsync(NewVersion("1.9.0", files: NewFile("Runner")), Publisher, None);
        await Versions.InsertAsync(NewVersion("v1.10.0"), Publisher, None);
        await Versions.InsertAsync(NewVersion("1.11.0-beta", isRelease: false), Publisher, None);
        await Versions.InsertAsync(NewVersion("2.0.0", isAvailable: false), Publisher, None);

        // With false, the unavailable 2.0.0 is skipped and the pre-release 1.11.0-beta wins. 1.10
        // ranks above 1.9 numerically, not as text, and the "v" prefix is tolerated.
        Assert.Equal("1.11.0-beta", (await Versions.GetLatestByAppIdAsync(JobRunner, false, None))!.Version);
        // With true, the non-release beta is excluded, so v1.10.0 is the newest.
        Assert.Equal("v1.10.0", (await Versions.GetLatestByAppIdAsync(JobRunner, true, None))!.Version);

        await Versions.InsertAsync(NewVersion("1.11.0"), Publisher, None);
        // The release 1.11.0 outranks its own pre-release 1.11.0-beta.
        Assert.Equal("1.11.0", (await Versions.GetLatestByAppIdAsync(JobRunner, false, None))!.Version);
        Assert.Null(await Versions.GetLatestByAppIdAsync(new ApplicationId(99), false, None));

        var otherApp = await Get<IApplicationRepository>().InsertGetKeyAsync(new Application { Nom = "Autre", Code = "AUTRE" }, None);
        var beta = NewVersion("0.1.0-alpha", isRelease: false, files: NewFile("Autre"));
        beta.ApplicationId = otherApp;
        await Versions.InsertAsync(beta, Publisher, None);
        // The other application has only a non-release version, so asking with true finds nothing.
        // Asking with false returns that version with its one file loaded.
        Assert.Null(await Versions.GetLatestByAppIdAsync(otherApp!, true, None));
        Assert.Single((await Versions.GetLatestByAppIdAsync(otherApp!, false, None))!.Files);
    }

    [Fact]
    public async Task A_failed_file_insert_undoes_the_version()
    {
        var broken = NewFile("Runner");
        // A null hash makes this file's insert fail.
        broken.Hash = null!;
        // The second file fails, and the key is null. The next two asserts show that neither the
        // version nor the first file "Ok" was kept.
        Assert.Null(await Versions.InsertGetKeyAsync(NewVersion("1.0.0", files: [NewFile("Ok"), broken]), Publisher, None));
        Assert.False(await Versions.InsertAsync(NewVersion("1.0.0", files: broken), Publisher, None));
        Assert.Empty(await Versions.GetAllAsync(None));
        Assert.Empty(await Get<IAppFilesRepository>().GetAllAsync(None));
    }

    [Fact]
    public async Task Delete_removes_the_row_and_its_storage_folder()
    {
        var withFolder = await Versions.InsertGetKeyAsync(NewVersion("1.0.0"), Publisher, None);
        var withoutFolder = await Versions.InsertGetKeyAsync(NewVersion("2.0.0"), Publisher, None);
        var folder = Path.Combine(StoragePath, "JOB_RUNNER", "1.0.0");
        Directory.CreateDirectory(Path.Combine(folder, "plugins"));
        File.WriteAllText(Path.Combine(folder, "plugins", "Outils.dll"), "binaire");
        // The sibling folder 1.0.1 shares a prefix with 1.0.0 and must survive, so only the exact
        // version folder is removed.
        var sibling = Directory.CreateDirectory(Path.Combine(StoragePath, "JOB_RUNNER", "1.0.1"));

        Assert.True(await Versions.DeleteAsync(withFolder!, None));
        Assert.False(Directory.Exists(folder));
        Assert.True(sibling.Exists);
        Assert.Null(await Versions.GetByIdAsync(withFolder!, None));

        // Deleting a version that has no storage folder still succeeds. An unknown id returns
        // false.
        Assert.True(await Versions.DeleteAsync(withoutFolder!, None));
        Assert.False(await Versions.DeleteAsync(new AppVersionId(99), None));
        Assert.Empty(await Versions.GetAllAsync(None));
    }

    [Fact]
    public async Task App_files_crud_with_user()
    {
        var files = Get<IAppFilesRepository>();
        // Files can be stored on their own, without a version, and still record the inserting user
        // in UCre.
        var key = await files.InsertGetKeyAsync(NewFile("Runner"), Publisher, None);
        var file = await files.GetByIdAsync(key!, None);
        Assert.Equal(("Runner", ".", 2), (file!.NomFichier, file.CheminRelatif, file.UCre));
        file.Taille = 42;
        var updated = await files.UpdateGetEntityAsync(file, new UserId(7), None);
        Assert.Equal((42L, 2, 7), (updated!.Taille, updated.UCre, updated.UMaj));
        Assert.True(await files.InsertAsync(NewFile("Outils"), Publisher, None));
        Assert.Equal(2, (await files.GetAllAsync(None)).Count);
        Assert.True(await files.DeleteAsync(key!, None));
        Assert.Null(await files.GetByIdAsync(key!, None));
    }
}
