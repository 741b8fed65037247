using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Update.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'app_files'.
/// <see cref="IUpdateTrackingEntity"/>
/// </summary>
public class AppFileEntity : AppFileEntityKey, IEntity, IUpdateTrackingEntity
{
    /// <summary>
    /// Identifier of the application version this file belongs to.
    /// </summary>
    public int AppVersionId { get; set; }

    /// <summary>
    /// Chemin relatif.
    /// </summary>
    public string CheminRelatif { get; set; } = default!;

    public string NomFichier { get; set; } = default!;

    public string Extension { get; set; } = default!;

    public DateTime DateModif { get; set; }

    public long Taille { get; set; }

    /// <summary>
    /// Empreinte du fichier.
    /// </summary>
    public string Hash { get; set; } = default!;

    /// <summary>
    /// UMaj and DMaj record who last changed the row and when; UCre and DCre record who created it
    /// and when.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
