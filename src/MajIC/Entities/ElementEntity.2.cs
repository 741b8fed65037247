using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Screen element of a refresh programme, with its layout position, start and end procedures and
/// run statistics.
/// </summary>
public class ElementEntity : ElementEntityKey, IEntity, IUpdateTrackingEntity
{
    public int TypePanel { get; set; }
    public string? TitreLabel { get; set; }
    public string? TitreElement { get; set; }
    /// <summary>
    /// Column and row numbers are bytes, so a position ranges 0 to 255.
    /// </summary>
    public byte NumColonne { get; set; }
    public byte NumLigne { get; set; }
    public string? Description { get; set; }
    public string? ProcDebut { get; set; }

    /// <summary>
    /// Null until the element has run at least once, like NbEnr and TpsExec.
    /// </summary>
    public DateTime? DtMaj { get; set; }
    public int? NbEnr { get; set; }
    public long? TpsExec { get; set; }

    public string? ProcFin { get; set; }
    public byte? ModeRechargement { get; set; }
    public string? BDProcDebut { get; set; }
    public string? BDProcFin { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
