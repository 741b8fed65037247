/*
 * Tests the authentication repositories against a database, going through the repositories that
 * the base class's Get resolves. Most tests first create applications, then roles and resources
 * under them, then permissions and users that refer to these, using the helpers below. They then
 * check lookups, code and name checks that can omit one id, "is used" reference checks, user-role
 * links, role diffs on update, and password sign-in. Assertions over whole tables expect only the
 * rows a test creates, plus the JOB_RUNNER application and the L'ADMIN user that are already in
 * the database.
 */
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.Authentication.Repositories;

namespace Lordaren.InfraElevage.Tests;

/// <summary>Applications, resources, roles, permissions, users and sign-in.</summary>
public class AuthTests : DatabaseTest
{
    /// <summary>
    /// Each shortcut calls Get again every time it is read. Whether that returns the same instance
    /// depends on Get.
    /// </summary>
    private IApplicationRepository Applications => Get<IApplicationRepository>();
    private IRessourceRepository Ressources => Get<IRessourceRepository>();
    private IRoleRepository Roles => Get<IRoleRepository>();
    private IPermissionRepository Permissions => Get<IPermissionRepository>();
    private IUserRepository Users => Get<IUserRepository>();

    /// <summary>
    /// Inserts the application and returns only its generated key. The ! only silences the nullable
    /// warning, so a failed insert would still hand null to the caller. The code "COMPTA" gives the
    /// name "Appli COMPTA", which Applications_crud_and_lookups reads back.
    /// </summary>
    private async Task<ApplicationId> NewApplicationAsync(string code)
        => (await Applications.InsertGetKeyAsync(new Application { Nom = "Appli " + code, Code = code }, None))!;

    /// <summary>
    /// Inserts the role and returns the entity that comes back from the insert, so its Id is set.
    /// NewPermission and the user helpers need that Id.
    /// </summary>
    private async Task<Role> NewRoleAsync(ApplicationId applicationId, string code)
        => (await Roles.InsertGetEntityAsync(new Role { ApplicationId = applicationId, Code = code, Description = "Rôle " + code }, None))!;

    /// <summary>
    /// Same as NewRoleAsync but for resources, with the label "Ressource " + code.
    /// </summary>
    private async Task<Ressource> NewRessourceAsync(ApplicationId applicationId, string code)
        => (await Ressources.InsertGetEntityAsync(new Ressource { ApplicationId = applicationId, Code = code, Libelle = "Ressource " + code }, None))!;

    /// <summary>
    /// Only Acces, Visualisation and Special are set to true; Execution, Ajout, Modification and
    /// Suppression stay false. Permissions_carry_their_ressource_code checks this with Ajout false
    /// and Special true. It builds the entity without inserting it and takes the ids as they stand,
    /// so a resource that was never stored can be passed in.
    /// </summary>
    private static Permission NewPermission(Role role, Ressource ressource)
        => new() { RoleId = role.Id!, RessourceId = ressource.Id!, Acces = true, Visualisation = true, Special = true };

    /// <summary>
    /// The login fills both Login and NomCourt, so two users made from the same login clash on
    /// both. A test that wants only the login to clash must change NomCourt afterwards.
    /// </summary>
    private static User NewUser(string login, params RoleId[] roles)
    {
        var user = new User
        {
            Login = login, NomCourt = login, Nom = "Nom " + login, Prenom = "Prénom", AccountType = "LP", Active = true,
            CdOrganisme = "CAIAE", AllowedOrganismes = "CAIAE;CA001", Courriel = login + "@test.local"
        };
        // The roles are put on the entity before any insert, so a single insert call writes the
        // user and its role links.
        user.AddToRoles(roles);
        return user;
    }

    [Fact]
    public async Task Applications_crud_and_lookups()
    {
        Assert.True(await Applications.InsertAsync(new Application { Nom = "Élevage", Code = "ELEV" }, None));
        var comptaId = await NewApplicationAsync("COMPTA");
        var stock = await Applications.InsertGetEntityAsync(new Application { Nom = "Stock", Code = "STOCK" }, None);
        Assert.Equal(("Stock", "STOCK"), (stock!.Nom, stock.Code));
        Assert.Equal("Appli COMPTA", (await Applications.GetByIdAsync(comptaId, None))!.Nom);
        // JOB_RUNNER is never inserted here, so this list expects it to be in the database
        // already. Order sorts the codes, so the order of the reads does not matter.
        Assert.Equal(["COMPTA", "ELEV", "JOB_RUNNER", "STOCK"], (await Applications.GetAllAsync(None)).Select(a => a.Code).Order());

        var elevage = await Applications.GetByCodeAsync("ELEV", None);
        Assert.Equal("Élevage", elevage!.Nom);
        Assert.Null(await Applications.GetByCodeAsync("AUCUNE", None));
        Assert.True(await Applications.ExistsAsync("ELEV", None));
        Assert.False(await Applications.ExistsAsync("AUCUNE", None));

        elevage.Nom = "Élevage bovin";
        Assert.True(await Applications.UpdateAsync(elevage, None));
        stock.Code = "STOCKS";
        // UpdateGetEntityAsync returns the entity as read after the update, so the new code
        // "STOCKS" is seen from the database side.
        Assert.Equal("STOCKS", (await Applications.UpdateGetEntityAsync(stock, None))!.Code);
        Assert.Equal("Élevage bovin", (await Applications.GetByIdAsync(elevage.Id!, None))!.Nom);

        Assert.True(await Applications.DeleteAsync(comptaId, None));
        Assert.Null(await Applications.GetByIdAsync(comptaId, None));
        // A second delete of the same key returns false, so DeleteAsync reports whether a row was
        // actually removed.
        Assert.False(await Applications.DeleteAsync(comptaId, None));
    }

    [Fact]
    public async Task CodeExists_omits_only_the_given_id()
    {
        var appId = await NewApplicationAsync("APP");
        var otherId = await NewApplicationAsync("AUTRE");
        Assert.True(await Applications.CodeExistsAsync("APP", None));
        Assert.False(await Applications.CodeExistsAsync("APP", appId, None));
        Assert.True(await Applications.CodeExistsAsync("APP", otherId, None));

        var ressource = await NewRessourceAsync(appId, "ECRAN");
        Assert.True(await Ressources.CodeExistsAsync(appId, "ECRAN", None));
        // Resource codes are checked per application: "ECRAN" exists under appId but not under
        // otherId.
        Assert.False(await Ressources.CodeExistsAsync(otherId, "ECRAN", None));
        Assert.False(await Ressources.CodeExistsAsync(appId, "ECRAN", ressource.Id, None));

        var role = await NewRoleAsync(appId, "ADMIN");
        Assert.True(await Roles.CodeExistsAsync(appId, "ADMIN", None));
        Assert.False(await Roles.CodeExistsAsync(otherId, "ADMIN", None));
        Assert.False(await Roles.CodeExistsAsync(appId, "ADMIN", role.Id, None));

        var user = await Users.InsertGetEntityAsync(NewUser("DUPONT"), None);
        Assert.True(await Users.NomCourtExistsAsync("DUPONT", None));
        Assert.False(await Users.NomCourtExistsAsync("DUPONT", user!.Id, None));
        Assert.True(await Users.LoginExistsAsync("DUPONT", None));
        Assert.False(await Users.LoginExistsAsync("DURAND", None));
    }

    [Fact]
    public async Task IsUsed_checks_each_reference()
    {
        var roleAppId = await NewApplicationAsync("ROLES");
        var ressAppId = await NewApplicationAsync("RESS");
        // An application becomes used once any role or resource refers to it. roleAppId only gets
        // a role and ressAppId only gets a resource, and both turn true.
        Assert.False(await Applications.IsUsedAsync(roleAppId, None));
        var role = await NewRoleAsync(roleAppId, "LECTEUR");
        var ressource = await NewRessourceAsync(ressAppId, "ECRAN");
        Assert.True(await Applications.IsUsedAsync(roleAppId, None));
        Assert.True(await Applications.IsUsedAsync(ressAppId, None));

        Assert.False(await Roles.IsUsedAsync(role.Id!, None));
        Assert.False(await Ressources.IsUsedAsync(ressource.Id!, None));
        // A permission linking the role to the resource makes both of them used at once.
        Assert.True(await Permissions.InsertAsync(NewPermission(role, ressource), None));
        Assert.True(await Roles.IsUsedAsync(role.Id!, None));
        Assert.True(await Ressources.IsUsedAsync(ressource.Id!, None));

        var otherRole = await NewRoleAsync(roleAppId, "AUTRE");
        // A user-role link is also enough to mark a role as used, without any permission.
        await Users.InsertAsync(NewUser("MARTIN", otherRole.Id!), None);
        Assert.True(await Roles.IsUsedAsync(otherRole.Id!, None));
    }

    [Fact]
    public async Task Ressources_crud_and_lookups()
    {
        var appId = await NewApplicationAsync("APP");
        var otherAppId = await NewApplicationAsync("AUTRE");
        Assert.True(await Ressources.InsertAsync(new Ressource { ApplicationId = appId, Code = "ECRAN", Libelle = "Écran" }, None));
        var menuId = await Ressources.InsertGetKeyAsync(new Ressource { ApplicationId = appId, Code = "MENU", Libelle = "Menu" }, None);
        var other = await NewRessourceAsync(otherAppId, "ECRAN");

        var ecran = await Ressources.GetByAppCodeAsync(appId, "ECRAN", None);
        Assert.Equal(("Écran", appId), (ecran.Libelle, ecran.ApplicationId));
        Assert.Equal(other.Id, (await Ressources.GetByAppCodeAsync(otherAppId, "ECRAN", None)).Id);
        Assert.Equal(["ECRAN", "MENU"], (await Ressources.GetAllByApplicationAsync(appId, None)).Select(r => r.Code).Order());
        // Three resources were made in this test: ECRAN and MENU under appId, and ECRAN under
        // otherAppId. So the count expects no other resources in the database.
        Assert.Equal(3, (await Ressources.GetAllAsync(None)).Count);

        ecran.Libelle = "Écran principal";
        Assert.Equal("Écran principal", (await Ressources.UpdateGetEntityAsync(ecran, None))!.Libelle);
        Assert.True(await Ressources.DeleteAsync(menuId!, None));
        Assert.Null(await Ressources.GetByIdAsync(menuId!, None));
    }

    [Fact]
    public async Task GetAllDispoForRole_lists_the_role_application_resources_without_permission()
    {
        var appId = await NewApplicationAsync("APP");
        var role = await NewRoleAsync(appId, "ADMIN");
        var granted = await NewRessourceAsync(appId, "ECRAN");
        await NewRessourceAsync(appId, "MENU");
        await NewRessourceAsync(appId, "RAPPORT");
        await NewRessourceAsync(await NewApplicationAsync("AUTRE"), "AILLEURS");
        await Permissions.InsertAsync(NewPermission(role, granted), None);

        // Of ECRAN, MENU, RAPPORT and AILLEURS, ECRAN is dropped because the role already has a
        // permission on it. AILLEURS is dropped because it belongs to another application, which
        // leaves MENU and RAPPORT.
        Assert.Equal(["MENU", "RAPPORT"], (await Ressources.GetAllDispoForRoleAsync(role, None)).Select(r => r.Code).Order());
    }

    [Fact]
    public async Task Roles_crud_and_reads_by_application_and_user()
    {
        var appId = await NewApplicationAsync("APP");
        var otherAppId = await NewApplicationAsync("AUTRE");
        Assert.True(await Roles.InsertAsync(new Role { ApplicationId = appId, Code = "LECTEUR" }, None));
        var admin = await NewRoleAsync(appId, "ADMIN");
        // "ADMIN" is repeated under otherAppId, so role codes are unique only per application.
        var otherId = await Roles.InsertGetKeyAsync(new Role { ApplicationId = otherAppId, Code = "ADMIN" }, None);
        var lecteur = (await Roles.GetAllByApplicationAsync(appId, None)).Single(r => r.Code == "LECTEUR");
        Assert.Equal(["ADMIN", "LECTEUR"], (await Roles.GetAllByApplicationAsync(appId, None)).Select(r => r.Code).Order());

        var userId = await Users.InsertGetKeyAsync(NewUser("DUPONT", admin.Id!, otherId!), None);
        Assert.Equal([admin.Id, otherId], (await Roles.GetAllByUserAsync(userId!, None)).Select(r => r.Id).OrderBy(i => i!.RolId));
        Assert.Equal([admin.Id], (await Roles.GetAllByUserAsync(userId!, appId, None)).Select(r => r.Id));
        // Only lecteur comes back, because the user already holds both ADMIN roles.
        Assert.Equal([lecteur.Id], (await Roles.GetAllDispoForUserAsync(userId!, None)).Select(r => r.Id));

        lecteur.Description = "Lecture seule";
        Assert.True(await Roles.UpdateAsync(lecteur, None));
        Assert.Equal("Lecture seule", (await Roles.GetByIdAsync(lecteur.Id!, None))!.Description);
        Assert.True(await Roles.DeleteAsync(lecteur.Id!, None));
        // After lecteur is deleted, the two ADMIN roles remain, so the count expects no other
        // roles in the database.
        Assert.Equal(2, (await Roles.GetAllAsync(None)).Count);
    }

    [Fact]
    public async Task Permissions_carry_their_ressource_code()
    {
        var appId = await NewApplicationAsync("APP");
        var otherAppId = await NewApplicationAsync("AUTRE");
        var admin = await NewRoleAsync(appId, "ADMIN");
        var lecteur = await NewRoleAsync(appId, "LECTEUR");
        var otherRole = await NewRoleAsync(otherAppId, "ADMIN");
        var ecran = await NewRessourceAsync(appId, "ECRAN");
        var menu = await NewRessourceAsync(appId, "MENU");
        var ailleurs = await NewRessourceAsync(otherAppId, "AILLEURS");

        var permission = await Permissions.InsertGetEntityAsync(NewPermission(admin, ecran), None);
        // RessourceCode is filled in by the read that follows the insert. The flags match
        // NewPermission: Acces true, Ajout false, Special true.
        Assert.Equal(("ECRAN", true, false, true), (permission!.RessourceCode, permission.Acces, permission.Ajout, permission.Special));
        Assert.True(await Permissions.InsertAsync(NewPermission(admin, menu), None));
        var lecteurMenuId = await Permissions.InsertGetKeyAsync(NewPermission(lecteur, menu), None);
        await Permissions.InsertAsync(NewPermission(otherRole, ailleurs), None);

        Assert.Equal("MENU", (await Permissions.GetByIdAsync(lecteurMenuId!, None))!.RessourceCode);
        // Four permissions were inserted in this test, and every read through GetAllAsync carries
        // a resource code.
        Assert.Equal(4, (await Permissions.GetAllAsync(None)).Count(p => p.RessourceCode is not null));
        Assert.Equal("ECRAN", (await Permissions.GetByRoleRessourceAsync(admin.Id!, ecran.Id!, None))!.RessourceCode);
        Assert.Null(await Permissions.GetByRoleRessourceAsync(lecteur.Id!, ecran.Id!, None));
        Assert.Equal(["ECRAN", "MENU"], (await Permissions.GetAllByRoleAsync(admin.Id!, None)).Select(p => p.RessourceCode).Order());
        var byRessource = await Permissions.GetAllByRessourceAsync(menu.Id!, None);
        Assert.Equal([admin.Id, lecteur.Id], byRessource.Select(p => p.RoleId).OrderBy(r => r.RolId));
        Assert.All(byRessource, p => Assert.Equal("MENU", p.RessourceCode));

        var userId = await Users.InsertGetKeyAsync(NewUser("DUPONT", lecteur.Id!, otherRole.Id!), None);
        // The user holds lecteur (APP) and otherRole (AUTRE). For APP, only lecteur's permission
        // on MENU is returned. otherRole's AILLEURS permission belongs to AUTRE, and admin's
        // permissions are not the user's.
        Assert.Equal([lecteurMenuId], (await Permissions.GetAllForAppAndUserAsync(userId!, appId, None)).Select(p => p.Id));

        Assert.True(await Permissions.PermissionExistsAsync(admin.Id!, ecran.Id!, None));
        // Omitting the permission's own id hides the only admin/ECRAN pair, so the check gives
        // false.
        Assert.False(await Permissions.PermissionExistsAsync(admin.Id!, ecran.Id!, permission.Id, None));
        Assert.False(await Permissions.PermissionExistsAsync(lecteur.Id!, ecran.Id!, None));

        permission.Ajout = true;
        var updated = await Permissions.UpdateGetEntityAsync(permission, None);
        // The entity returned by UpdateGetEntityAsync is read again, so it carries both the new
        // Ajout value and the joined resource code.
        Assert.Equal((true, "ECRAN"), (updated!.Ajout, updated.RessourceCode));
        permission.Suppression = true;
        Assert.True(await Permissions.UpdateAsync(permission, None));
        Assert.True((await Permissions.GetByIdAsync(permission.Id!, None))!.Suppression);
        Assert.True(await Permissions.DeleteAsync(permission.Id!, None));
        Assert.Null(await Permissions.GetByIdAsync(permission.Id!, None));
    }

    [Fact]
    public async Task Permission_writes_to_a_missing_ressource_return_null_and_leave_nothing()
    {
        var appId = await NewApplicationAsync("APP");
        var role = await NewRoleAsync(appId, "ADMIN");
        var ecran = await NewRessourceAsync(appId, "ECRAN");
        // Resource id 999 is not stored; the entity only carries that id into NewPermission.
        var missing = new Ressource { Id = new RessourceId(999), ApplicationId = appId, Code = "X", Libelle = "X" };

        Assert.Null(await Permissions.InsertGetEntityAsync(NewPermission(role, missing), None));
        // The failed insert left no row: the role has no permissions and is still unused.
        Assert.Empty(await Permissions.GetAllByRoleAsync(role.Id!, None));
        Assert.False(await Roles.IsUsedAsync(role.Id!, None));

        var permission = await Permissions.InsertGetEntityAsync(NewPermission(role, ecran), None);
        permission!.RessourceId = missing.Id!;
        permission.Ajout = true;
        Assert.Null(await Permissions.UpdateGetEntityAsync(permission, None));
        var stored = await Permissions.GetByIdAsync(permission.Id!, None);
        Assert.Equal((ecran.Id, false), (stored!.RessourceId, stored.Ajout));
    }

    [Fact]
    public async Task Users_are_stored_and_read_with_their_roles()
    {
        var appId = await NewApplicationAsync("APP");
        var otherAppId = await NewApplicationAsync("AUTRE");
        var a = (await NewRoleAsync(appId, "A")).Id!;
        var b = (await NewRoleAsync(appId, "B")).Id!;
        var c = (await NewRoleAsync(otherAppId, "C")).Id!;

        Assert.True(await Users.InsertAsync(NewUser("DUPONT", a, b), None));
        var durandId = await Users.InsertGetKeyAsync(NewUser("DURAND", b), None);
        var martin = await Users.InsertGetEntityAsync(NewUser("MARTIN", c), None);
        Assert.Equal(("MARTIN", "CAIAE;CA001"), (martin!.Login, martin.AllowedOrganismes));
        // The roles given at insert are read back on the entity that the insert returns.
        Assert.Equal([c], martin.Roles);

        var dupont = await Users.GetByLoginAsync("DUPONT", None);
        Assert.Equal(("Nom DUPONT", "LP", true), (dupont!.Nom, dupont.AccountType, dupont.Active));
        // The roles come back as [a, b] in that exact order, since Assert.Equal compares sequences
        // in order.
        Assert.Equal([a, b], dupont.Roles);
        Assert.Null(await Users.GetByLoginAsync("INCONNU", None));
        Assert.Equal([b], (await Users.GetByIdAsync(durandId!, None))!.Roles);
        // L'ADMIN is never inserted here, so the list expects that user to be in the database
        // already.
        Assert.Equal(["DUPONT", "DURAND", "L'ADMIN", "MARTIN"], (await Users.GetAllAsync(None)).Select(u => u.Login).Order());
        Assert.Equal([c], (await Users.GetAllAsync(None)).Single(u => u.Login == "MARTIN").Roles);
        // There is no Order call here, so the assertion relies on GetAllByRoleAsync returning
        // DUPONT before DURAND.
        Assert.Equal(["DUPONT", "DURAND"], (await Users.GetAllByRoleAsync(b, None)).Select(u => u.Login));
        Assert.Equal(dupont.Id, (await Users.GetAllByRoleAsync(a, None)).Single().Id);
        // Every user without role a comes back, including L'ADMIN.
        Assert.Equal(["DURAND", "L'ADMIN", "MARTIN"], (await Users.GetAllDispoForRoleAsync(a, None)).Select(u => u.Login).Order());

        Assert.Equal([a, b], await Users.GetRolesAsync(dupont.Id!, None));
        Assert.Equal([c], await Users.GetRolesAsync(martin.Id!, otherAppId, None));
        // MARTIN only holds c, from otherAppId, so filtering by appId leaves nothing.
        Assert.Empty(await Users.GetRolesAsync(martin.Id!, appId, None));
        // Role links do not make a user used, so DUPONT stays unused even though it holds a and b.
        Assert.False(await Users.IsUsedAsync(dupont.Id!, None));

        Assert.True(await Users.DeleteAsync(dupont.Id!, None));
        Assert.Null(await Users.GetByIdAsync(dupont.Id!, None));
        // Deleting the user also removed its role links, so no user holds a any more.
        Assert.Empty(await Users.GetAllByRoleAsync(a, None));
        Assert.False(await Users.DeleteAsync(dupont.Id!, None));
    }

    [Fact]
    public async Task Update_diffs_the_stored_roles()
    {
        var appId = await NewApplicationAsync("APP");
        var a = (await NewRoleAsync(appId, "A")).Id!;
        var b = (await NewRoleAsync(appId, "B")).Id!;
        var c = (await NewRoleAsync(appId, "C")).Id!;
        var stored = await Users.InsertGetEntityAsync(NewUser("DUPONT", a, b), None);

        var wanted = NewUser("DUPONT", b, c);
        wanted.Id = stored!.Id;
        wanted.Nom = "Dupont";
        // Stored roles are a and b; the wanted roles are b and c. After the update, a is gone, c
        // is added and b is kept.
        var updated = await Users.UpdateGetEntityAsync(wanted, None);
        Assert.Equal("Dupont", updated!.Nom);
        Assert.Equal([b, c], updated.Roles);
        Assert.Equal([b, c], await Users.GetRolesAsync(stored.Id!, None));

        var again = NewUser("DUPONT", c);
        again.Id = stored.Id;
        Assert.True(await Users.UpdateAsync(again, None));
        // A second update to c alone drops b, so the diff removes roles as well as adding them.
        Assert.Equal([c], await Users.GetRolesAsync(stored.Id!, None));

        again.Id = new UserId(999);
        // An id with no stored user makes UpdateAsync return false.
        Assert.False(await Users.UpdateAsync(again, None));
    }

    [Fact]
    public async Task A_failed_user_insert_leaves_neither_user_nor_links()
    {
        var appId = await NewApplicationAsync("APP");
        var a = (await NewRoleAsync(appId, "A")).Id!;
        await Users.InsertAsync(NewUser("DUPONT"), None);
        var duplicate = NewUser("DUPONT", a);
        // Only the login "DUPONT" clashes now, because NomCourt is changed to "AUTRE".
        duplicate.NomCourt = "AUTRE";

        Assert.False(await Users.InsertAsync(duplicate, None));
        Assert.Null(await Users.InsertGetKeyAsync(duplicate, None));
        Assert.Null(await Users.InsertGetEntityAsync(duplicate, None));
        Assert.False(await Users.NomCourtExistsAsync("AUTRE", None));
        Assert.False(await Roles.IsUsedAsync(a, None));

        var unknownRole = NewUser("DURAND", new RoleId(999));
        // Role 999 is not stored, so the link cannot be written. The insert fails, and the DURAND
        // user row is not kept either.
        Assert.False(await Users.InsertAsync(unknownRole, None));
        Assert.False(await Users.LoginExistsAsync("DURAND", None));
    }

    [Fact]
    public async Task User_role_links()
    {
        var appId = await NewApplicationAsync("APP");
        var a = (await NewRoleAsync(appId, "A")).Id!;
        var b = (await NewRoleAsync(appId, "B")).Id!;
        var userId = (await Users.InsertGetKeyAsync(NewUser("DUPONT"), None))!;
        var link = new UserRoleId(userId, a);

        Assert.Null(await Users.GetUserRoleByIdAsync(link, None));
        // InsertUserRoleAsync returns the same composite id it was given.
        Assert.Equal(link, await Users.InsertUserRoleAsync(link, None));
        await Users.InsertUserRoleAsync(new UserRoleId(userId, b), None);
        Assert.Equal(link, await Users.GetUserRoleByIdAsync(link, None));
        Assert.True(await Users.DeleteUserRoleAsync(link, None));
        // Deleting the same link a second time returns false.
        Assert.False(await Users.DeleteUserRoleAsync(link, None));
        Assert.Equal([b], await Users.GetRolesAsync(userId, None));
        Assert.True(await Users.DeleteAllUserRolesAsync(userId, None));
        Assert.True(await Users.DeleteAllUserRolesAsync(userId, None));
        Assert.Empty(await Users.GetRolesAsync(userId, None));
    }

    [Fact]
    public async Task Sign_in_password_and_last_request()
    {
        var userId = (await Users.InsertGetKeyAsync(NewUser("DUPONT"), None))!;
        var unknown = new UserId(999);
        // A new user has no password set, so even an empty string fails to verify.
        Assert.False(await Users.VerifyPasswordAsync(userId, "", None));

        Assert.True(await Users.UpdatePasswordAsync(userId, "Secret#42", None));
        Assert.True(await Users.VerifyPasswordAsync(userId, "Secret#42", None));
        // Changing only the case of the password makes it fail, so the check is case-sensitive.
        Assert.False(await Users.VerifyPasswordAsync(userId, "secret#42", None));
        Assert.False(await Users.VerifyPasswordAsync(unknown, "Secret#42", None));
        Assert.False(await Users.UpdatePasswordAsync(unknown, "Secret#42", None));

        // The lower bound is set one second early, so that a stored timestamp rounded below the
        // current instant still falls inside the range.
        var before = DateTimeOffset.Now.AddSeconds(-1);
        // LastAuthRequest stays null until the first call to UpdateLastAuthRequestAsync.
        Assert.Null((await Users.GetByIdAsync(userId, None))!.LastAuthRequest);
        Assert.True(await Users.UpdateLastAuthRequestAsync(userId, None));
        Assert.InRange((await Users.GetByIdAsync(userId, None))!.LastAuthRequest!.Value, before, DateTimeOffset.Now);
        Assert.False(await Users.UpdateLastAuthRequestAsync(unknown, None));
    }
}
