using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Update.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'app_versions'.
/// <see cref="IUpdateTrackingEntity"/>
/// </summary>
public class AppVersionEntity : AppVersionEntityKey, IEntity, IUpdateTrackingEntity
{
    public int ApplicationId { get; set; }

    /// <summary>
    /// Version number of the application, kept as a string.
    /// </summary>
    public string Version { get; set; } = default!;

    /// <summary>
    /// En release ?
    /// </summary>
    public bool IsRelease { get; set; }

    public DateTimeOffset PublicationDate { get; set; }

    public bool IsAvailable { get; set; }

    /// <summary>
    /// Fichier téléchargeable.
    /// </summary>
    public string EntryPoint { get; set; } = default!;

    /// <summary>
    /// UMaj and DMaj record the last update; UCre and DCre record the creation.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
