using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Update.Entities;

/// <summary>
/// Description de l'identifiant d'un 'Fichier d'application'.
/// </summary>
public class AppFileEntityKey : IEntityKey
{
    /// <summary>
    /// Primary key of the 'app_files' table.
    /// </summary>
    public int Id { get; set; }
}
