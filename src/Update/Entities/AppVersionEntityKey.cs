using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Update.Entities;

/// <summary>
/// Description de l'identifiant d'une 'Version d'application'.
/// </summary>
public class AppVersionEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'app_versions' table.
    /// </summary>
    public int Id { get; set; }
}
