/*
 * Stores a resource's code and label, tied to an application through the integer ApplicationId.
 */
using GallaTor.Authorization.Entities;
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Auth.Entities;

public class RessourceEntity : RessourceEntityKey, IEntity
{
    public int ApplicationId { get; set; }
    public string? Code { get; set; }
    public string? Libelle { get; set; }
}
