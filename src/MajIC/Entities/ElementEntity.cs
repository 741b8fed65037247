using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'import_ic_elements'.
/// <see cref="IUpdateTrackingEntity"/>
/// </summary>
public class ElementEntity : ElementEntityKey, IEntity, IUpdateTrackingEntity
{
    /// <summary>
    /// Type de panel.
    /// </summary>
    public int TypePanel { get; set; }

    public string TitreLabel { get; set; } = default!;

    public string? TitreElement { get; set; }

    /// <summary>
    /// Défini la position colonne dans le formulaire d'import.
    /// </summary>
    public int NumColonne { get; set; }

    /// <summary>
    /// Défini la position ligne dans le formulaire d'import.
    /// </summary>
    public int NumLigne { get; set; }

    public string? Description { get; set; }

    public string? ProcDebut { get; set; }

    /// <summary>
    /// Date of the last import of this element, with its record count and execution time.
    /// </summary>
    public DateTime DtMaj { get; set; }

    public int NbEnr { get; set; }

    public decimal TpsExec { get; set; }

    public string? ProcFin { get; set; }

    /// <summary>
    /// Mode rechargement.
    /// </summary>
    public byte? ModeRechargement { get; set; }

    /// <summary>
    /// Procedure rafraichir.
    /// </summary>
    public string? BDProcDebut { get; set; }

    /// <summary>
    /// Procedure finaliser.
    /// </summary>
    public string? BDProcFin { get; set; }

    /// <summary>
    /// UMaj and DMaj record the last update; UCre and DCre record the creation.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
