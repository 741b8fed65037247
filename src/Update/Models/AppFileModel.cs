using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.Update.Models;

/// <inheritdoc cref="IModel"/>
public class AppFileModel : AppFileModelKey, IModel, IUpdateTrackingModel
{
    /// <summary>
    /// Identifiant de la version d'applicatoin à laquelle appartient l'élément
    /// </summary>
    public int AppVersionId { get; set; }

    /// <summary>
    /// Chemin relatif de l'élément par rapport à la racine applicative
    /// </summary>
    /// <remarks>
    /// Sera "." si le fichier se trouve à la racine de l'application
    /// </remarks>
    public string CheminRelatif { get; set; } = null!;

    /// <summary>
    /// Nom du fichier
    /// </summary>
    public string NomFichier { get; set; } = null!;

    /// <summary>
    /// Extension du fichier
    /// </summary>
    public string Extension { get; set; } = null!;

    /// <summary>
    /// Date de dernière modification du fchier
    /// </summary>
    public DateTime DateModif { get; set; }

    /// <summary>
    /// Taille en octets du fichier
    /// </summary>
    public long Taille { get; set; }

    /// <summary>
    /// Hash du fichier
    /// </summary>
    public string Hash { get; set; } = null!;

    /// <summary>
    /// Utilisateur de dernière mise à jour
    /// </summary>
    public int UMaj { get; set; }

    /// <summary>
    /// Date de dernière mise à jour
    /// </summary>
    public DateTime DMaj { get; set; }

    /// <summary>
    /// Utilisateur de création
    /// </summary>
    public int UCre { get; set; }

    /// <summary>
    /// Date de création
    /// </summary>
    public DateTime DCre { get; set; }
}
