// Stand-in for Lordaren.Core (database names, database checker, system settings and password helper of the Lordaren core package)
// and for Lordaren.Apps.BackendApi (its settings).
using System.Security.Cryptography;
using GallaTor.Data.SqlServer;
using Microsoft.Extensions.DependencyInjection;

namespace Lordaren.Core.Data
{
    /// <summary>Noms des bases de données Lordaren.</summary>
    public static class LordarenDatabases
    {
        public const string InfraElevage = "InfraElevage";
    }

    /// <summary>
    /// Vérifie qu'une base de données existe et la crée avec son worker sinon.
    /// </summary>
    public abstract class BaseDapperDBChecker<TWorker> where TWorker : SqlServerDapperWorker
    {
        private readonly IServiceProvider _serviceProvider;

        /// <param name="databaseName">Nom de la base ; le worker tient le sien de sa chaîne de connexion.</param>
        protected BaseDapperDBChecker(IServiceProvider serviceProvider, string databaseName) => _serviceProvider = serviceProvider;

        /// <summary>
        /// Crée la base quand elle n'existe pas ; vrai quand elle vient d'être créée.
        /// </summary>
        public async Task<bool> CheckDatabaseAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _serviceProvider.CreateScope();
            using var worker = ActivatorUtilities.CreateInstance<TWorker>(scope.ServiceProvider);
            if (worker.DatabaseExists())
            {
                return false;
            }

            await worker.CreateDatabaseAsync(cancellationToken);
            return true;
        }
    }
}

namespace Lordaren.Core.Security
{
    /// <summary>Compte système créé avec la base.</summary>
    public class SystemSettings
    {
        public string SysUserLogin { get; set; } = null!;
        public string SysUserPassword { get; set; } = null!;
        public string SysUserCourriel { get; set; } = null!;
    }

    /// <summary>
    /// Hachage salé des mots de passe (PBKDF2, SHA-256, le Guid de l'utilisateur pour sel).
    /// </summary>
    public class LordarenPasswordHelper
    {
        private const int Iterations = 100_000;

        public string HashPassword(string password, Guid salt)
            => Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt.ToByteArray(), Iterations, HashAlgorithmName.SHA256, 64));

        public bool VerifyPassword(string password, string? hashedPassword, Guid salt)
            => hashedPassword is not null
               && CryptographicOperations.FixedTimeEquals(Convert.FromBase64String(HashPassword(password, salt)), Convert.FromBase64String(hashedPassword));
    }
}

namespace Lordaren.Apps.BackendApi
{
    /// <summary>Réglages de l'API : racine du stockage des versions d'applications.</summary>
    public class BackendApiSettings
    {
        public string UpdateStoragePath { get; set; } = null!;
    }
}
