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

    public string? TitreLabel { get; set; }

    public string? TitreElement { get; set; }

    /// <summary>
    /// Défini la position colonne dans le formulaire d'import.
    /// <para>
    /// Column and row numbers are bytes, so a position ranges 0 to 255.
    /// </para>
    /// </summary>
    public byte NumColonne { get; set; }

    /// <summary>
    /// Défini la position ligne dans le formulaire d'import.
    /// </summary>
    public byte NumLigne { get; set; }

    public string? Description { get; set; }

    public string? ProcDebut { get; set; }

    /// <summary>
    /// Date of the last import of this element, with its record count and execution time.
    /// Null until the element has run at least once, like NbEnr and TpsExec.
    /// </summary>
    public DateTime? DtMaj { get; set; }

    public int? NbEnr { get; set; }

    public long? TpsExec { get; set; }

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
