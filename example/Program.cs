/*
 * Runs the library against a local database. It builds the services, asks InfraElevageDataChecker
 * to create the database or find it, then opens a scope to read application 1 and the system user.
 * Last, it checks the system password against the correct value and against a wrong one.
 */
using Lordaren.Authentication.Repositories;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Data;
using Lordaren.InfraElevage.Example;
using Microsoft.Extensions.DependencyInjection;

// La base vit dans un dossier de l'exemple ; un second lancement la trouve et ne la recrée pas.
var dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
// The same login and password are reused below to look up the system user and verify its password.
var settings = new SystemSettings { SysUserLogin = "SYSTEME", SysUserPassword = "Exemple#2026", SysUserCourriel = "systeme@exemple.test" };
// await using disposes the provider and the singletons it created when the program ends.
await using var provider = InfraElevageHost.BuildServices(dataFolder, settings, Path.Combine(dataFolder, "versions"));

// The check runs before any repository call, so the database exists before the queries below.
var created = await new InfraElevageDataChecker(provider).CheckDatabaseAsync();
Console.WriteLine($"{(created ? "Base créée" : "Base trouvée")} : {dataFolder}");

// The repositories are scoped and scope validation is on, so they can only come from a scope.
using var scope = provider.CreateScope();
var applications = scope.ServiceProvider.GetRequiredService<IApplicationRepository>();
var users = scope.ServiceProvider.GetRequiredService<IUserRepository>();

var application = await applications.GetByIdAsync(new ApplicationId(1), CancellationToken.None);
// The null-forgiving ! means a missing application 1 throws NullReferenceException here instead of
// printing.
Console.WriteLine($"Application {application!.Id!.AppId} : {application.Code} ({application.Nom})");

var systemUser = await users.GetByLoginAsync(settings.SysUserLogin, CancellationToken.None);
Console.WriteLine($"Utilisateur système {systemUser!.Id!.UsrId} : {systemUser.Login} <{systemUser.Courriel}>, administrateur : {systemUser.IsAdministrator}");

// Prints the result for the correct system password, then on the next line for a wrong one, using
// the same user id.
Console.WriteLine($"VerifyPasswordAsync(mot de passe système) : {await users.VerifyPasswordAsync(systemUser.Id, settings.SysUserPassword, CancellationToken.None)}");
Console.WriteLine($"VerifyPasswordAsync(autre mot de passe) : {await users.VerifyPasswordAsync(systemUser.Id, "autre", CancellationToken.None)}");
