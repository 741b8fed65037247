/*
 * Stores a role's code and description, tied to an application through the integer ApplicationId.
 */
using GallaTor.Authorization.Entities;
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Auth.Entities;

public class RoleEntity : RoleEntityKey, IEntity
{
    public int ApplicationId { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
}
