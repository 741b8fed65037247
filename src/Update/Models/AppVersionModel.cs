using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.Update.Models;

/// <inheritdoc cref="IModel"/>
public class AppVersionModel : AppVersionModelKey, IModel, IUpdateTrackingModel
{
    /// <summary>
    /// Identifiant de l'application
    /// </summary>
    public int ApplicationId { get; set; }

    /// <summary>
    /// Numéro de la version
    /// </summary>
    public string Version { get; set; } = null!;

    /// <summary>
    /// Indique s'il s'agit d'une version enregistrée en version officielle
    /// </summary>
    /// <remarks>
    /// Ou simplement en version de développement en cours
    /// </remarks>
    public bool IsRelease { get; set; }

    /// <summary>
    /// Date et heure de publication de la version de l'application
    /// </summary>
    /// <remarks>
    /// Destinée à l'affichage uniquement
    /// </remarks>
    public DateTimeOffset PublicationDate { get; set; }

    /// <summary>
    /// Indique si l'élément est disponible à la publication
    /// </summary>
    public bool IsAvailable { get; set; }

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
