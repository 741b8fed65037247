/*
 * Stores an application's name and code alongside the Id it inherits from ApplicationEntityKey.
 */
using GallaTor.Authorization.Entities;
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Auth.Entities;

public class ApplicationEntity : ApplicationEntityKey, IEntity
{
    public string? Nom { get; set; }
    public string? Code { get; set; }
}
