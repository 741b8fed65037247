// Stand-in for Lordaren.Authentication (entities and repository contracts of the authentication package).
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Repositories;
using Lordaren.Authentication.Entities;

namespace Lordaren.Authentication.Entities
{
    public class Application : IEntity
    {
        public ApplicationId? Id { get; set; }
        public string Nom { get; set; } = null!;
        public string Code { get; set; } = null!;
    }

    public class Role : IEntity
    {
        public RoleId? Id { get; set; }
        public ApplicationId ApplicationId { get; set; } = null!;
        public string Code { get; set; } = null!;
        public string? Description { get; set; }
    }

    public class Ressource : IEntity
    {
        public RessourceId? Id { get; set; }
        public ApplicationId ApplicationId { get; set; } = null!;
        public string Code { get; set; } = null!;
        public string Libelle { get; set; } = null!;
    }

    /// <summary>Droits d'un rôle sur une ressource ; RessourceCode vient de la jointure.</summary>
    public class Permission : IEntity
    {
        public PermissionId? Id { get; set; }
        public RoleId RoleId { get; set; } = null!;
        public RessourceId RessourceId { get; set; } = null!;
        public bool Acces { get; set; }
        public bool Visualisation { get; set; }
        public bool Execution { get; set; }
        public bool Ajout { get; set; }
        public bool Modification { get; set; }
        public bool Suppression { get; set; }
        public bool Special { get; set; }
        public string? RessourceCode { get; set; }
    }

    /// <summary>Utilisateur et ses rôles.</summary>
    public class User : IEntity
    {
        private readonly List<RoleId> _roles = [];

        public UserId? Id { get; set; }
        public bool IsAdministrator { get; set; }
        public string AccountType { get; set; } = "AD";
        public bool Active { get; set; }
        public string Login { get; set; } = null!;
        public string? Domaine { get; set; }
        public string NomCourt { get; set; } = null!;
        public string Nom { get; set; } = null!;
        public string? Prenom { get; set; }
        public string CdOrganisme { get; set; } = null!;
        public string AllowedOrganismes { get; set; } = null!;
        public string Courriel { get; set; } = null!;
        public string? IdentifiantOctagri { get; set; }
        public DateTimeOffset? LastAuthRequest { get; set; }

        public IReadOnlyCollection<RoleId> Roles => _roles.AsReadOnly();

        /// <summary>Ajoute les rôles que l'utilisateur n'a pas encore.</summary>
        public void AddToRoles(IEnumerable<RoleId> roles) => _roles.AddRange(roles.Distinct().Except(_roles).ToList());
    }
}

namespace Lordaren.Authentication.Repositories
{
    public interface IApplicationRepository : ICrudRepository<Application, ApplicationId>
    {
        Task<Application?> GetByCodeAsync(string code, CancellationToken cancellationToken);
        Task<bool> ExistsAsync(string code, CancellationToken cancellationToken);
        Task<bool> IsUsedAsync(ApplicationId applicationId, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(string code, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(string code, ApplicationId? omitApplicationId, CancellationToken cancellationToken);
    }

    public interface IRessourceRepository : ICrudRepository<Ressource, RessourceId>
    {
        Task<Ressource> GetByAppCodeAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RessourceId? omitRessourceId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Ressource>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken);
        Task<bool> IsUsedAsync(RessourceId ressourceId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Ressource>> GetAllDispoForRoleAsync(Role role, CancellationToken cancellationToken);
    }

    public interface IRoleRepository : ICrudRepository<Role, RoleId>
    {
        Task<IReadOnlyCollection<Role>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Role>> GetAllByUserAsync(UserId userId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Role>> GetAllByUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Role>> GetAllDispoForUserAsync(UserId userId, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken);
        Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RoleId? omitRoleId, CancellationToken cancellationToken);
        Task<bool> IsUsedAsync(RoleId roleId, CancellationToken cancellationToken);
    }

    public interface IPermissionRepository : ICrudRepository<Permission, PermissionId>
    {
        Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken);
        Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, PermissionId? omitPermissionId, CancellationToken cancellationToken);
        Task<Permission?> GetByRoleRessourceAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Permission>> GetAllByRoleAsync(RoleId roleId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Permission>> GetAllByRessourceAsync(RessourceId ressourceId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<Permission>> GetAllForAppAndUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken);
    }

    public interface IUserRepository : ICrudRepository<User, UserId>
    {
        Task<bool> IsUsedAsync(UserId userId, CancellationToken cancellationToken);
        Task<bool> UpdatePasswordAsync(UserId id, string password, CancellationToken cancellationToken);
        Task<bool> VerifyPasswordAsync(UserId id, string password, CancellationToken cancellationToken);
        Task<bool> UpdateLastAuthRequestAsync(UserId id, CancellationToken cancellationToken);
        Task<User?> GetByLoginAsync(string login, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<User>> GetAllByRoleAsync(RoleId roleId, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<User>> GetAllDispoForRoleAsync(RoleId roleId, CancellationToken cancellationToken);
        Task<UserRoleId?> GetUserRoleByIdAsync(UserRoleId id, CancellationToken cancellationToken);
        Task<UserRoleId> InsertUserRoleAsync(UserRoleId id, CancellationToken cancellationToken);
        Task<bool> DeleteUserRoleAsync(UserRoleId id, CancellationToken cancellationToken);
        Task<bool> DeleteAllUserRolesAsync(UserId id, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<RoleId>> GetRolesAsync(UserId id, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<RoleId>> GetRolesAsync(UserId id, ApplicationId applicationId, CancellationToken cancellationToken);
        Task<bool> LoginExistsAsync(string login, CancellationToken cancellationToken);
        Task<bool> NomCourtExistsAsync(string nomCourt, CancellationToken cancellationToken);
        Task<bool> NomCourtExistsAsync(string nomCourt, UserId? omitUserId, CancellationToken cancellationToken);
    }
}
