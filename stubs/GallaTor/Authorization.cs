// Stand-in for GallaTor.Domain.Authorization (strong ids, model keys and key profiles of the GallaTor framework).
using GallaTor.Domain.Models;
using GallaTor.Mapping;

namespace GallaTor.Domain.Authorization.StrongIds
{
    public sealed record ApplicationId(int AppId);

    public sealed record RoleId(int RolId);

    public sealed record RessourceId(int RessId);

    public sealed record PermissionId(int PermId);

    public sealed record UserId(int UsrId);

    /// <summary>Lien entre un utilisateur et un rôle.</summary>
    public sealed record UserRoleId(UserId UserId, RoleId RoleId)
    {
        public int UsrId => UserId.UsrId;

        public int RolId => RoleId.RolId;
    }
}

namespace GallaTor.Domain.Authorization.Models
{
    using GallaTor.Domain.Authorization.StrongIds;

    public class ApplicationModelKey : IModelKey { public int Id { get; set; } }

    public class RoleModelKey : IModelKey { public int Id { get; set; } }

    public class RessourceModelKey : IModelKey { public int Id { get; set; } }

    public class PermissionModelKey : IModelKey { public int Id { get; set; } }

    public class UserModelKey : IModelKey { public int Id { get; set; } }

    /// <summary>Clé d'une ligne de USER_ROLES.</summary>
    public class UserRoleModelKey : IModelKey
    {
        public int UserId { get; set; }

        public int RoleId { get; set; }
    }

    public sealed class ApplicationModelKeyProfile() : MappingProfile<ApplicationModelKey, ApplicationId>(ProfileMode.Bidirectional)
    {
        protected override ApplicationId InternalMap(ApplicationModelKey src) => new(src.Id);
        protected override ApplicationModelKey InternalMapBack(ApplicationId src) => new() { Id = src.AppId };
    }

    public sealed class RoleModelKeyProfile() : MappingProfile<RoleModelKey, RoleId>(ProfileMode.Bidirectional)
    {
        protected override RoleId InternalMap(RoleModelKey src) => new(src.Id);
        protected override RoleModelKey InternalMapBack(RoleId src) => new() { Id = src.RolId };
    }

    public sealed class RessourceModelKeyProfile() : MappingProfile<RessourceModelKey, RessourceId>(ProfileMode.Bidirectional)
    {
        protected override RessourceId InternalMap(RessourceModelKey src) => new(src.Id);
        protected override RessourceModelKey InternalMapBack(RessourceId src) => new() { Id = src.RessId };
    }

    public sealed class PermissionModelKeyProfile() : MappingProfile<PermissionModelKey, PermissionId>(ProfileMode.Bidirectional)
    {
        protected override PermissionId InternalMap(PermissionModelKey src) => new(src.Id);
        protected override PermissionModelKey InternalMapBack(PermissionId src) => new() { Id = src.PermId };
    }

    public sealed class UserModelKeyProfile() : MappingProfile<UserModelKey, UserId>(ProfileMode.Bidirectional)
    {
        protected override UserId InternalMap(UserModelKey src) => new(src.Id);
        protected override UserModelKey InternalMapBack(UserId src) => new() { Id = src.UsrId };
    }

    /// <summary>Le rôle d'une ligne de USER_ROLES (UsersRepository.GetRolesAsync).</summary>
    public sealed class UserRoleModelKeyProfile() : MappingProfile<UserRoleModelKey, RoleId>(ProfileMode.Standard)
    {
        protected override RoleId InternalMap(UserRoleModelKey src) => new(src.RoleId);
        protected override UserRoleModelKey InternalMapBack(RoleId src) => throw new NotSupportedException();
    }
}
