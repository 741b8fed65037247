/*
 * Links a role to a resource by their integer ids and carries seven boolean flags, each set on its
 * own; PermissionEntityProfile copies them one for one from a PermissionSet.
 */
using GallaTor.Authorization.Entities;
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Auth.Entities;

public class PermissionEntity : PermissionEntityKey, IEntity
{
    public int RoleId { get; set; }
    public int RessourceId { get; set; }
    public bool Acces { get; set; }
    public bool Visualisation { get; set; }
    public bool Execution { get; set; }
    public bool Ajout { get; set; }
    public bool Modification { get; set; }
    public bool Suppression { get; set; }
    public bool Special { get; set; }
}
