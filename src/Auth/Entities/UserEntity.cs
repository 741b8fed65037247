/*
 * Stores a user's account, name, organisation and contact fields as flat values for persistence.
 * IsAdministrator and Active start at false, so an entity built without setting them reads as
 * non-administrator and inactive.
 */
using GallaTor.Authorization.Entities;
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Auth.Entities;

public class UserEntity : UserEntityKey, IEntity
{
    public bool IsAdministrator { get; set; } = false;
    public string? AccountType { get; set; }
    public string? Login { get; set; }
    public string? Domaine { get; set; }
    public string? NomCourt { get; set; }
    public string? Nom { get; set; }
    public string? Prenom { get; set; }
    public string? CdOrganisme { get; set; }
    /// <summary>
    /// Held as one string, not a collection, so any grouping of several values lives inside this
    /// text.
    /// </summary>
    public string? AllowedOrganismes { get; set; }
    public string? Courriel { get; set; }
    public string? IdentifiantOctagri { get; set; }
    public bool Active { get; set; } = false;
    /// <summary>
    /// Nullable, so a user with no recorded request keeps null rather than a default date.
    /// </summary>
    public DateTimeOffset? LastAuthRequest { get; set; }
}
