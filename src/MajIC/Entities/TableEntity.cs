/*
 * Stores a table's loading setup: its element, title, start, load and end procedures, the deletion
 * condition and mode, and local table and database names. It also keeps the last run's date,
 * record count and execution time, and the UMaj, DMaj, UCre and DCre tracking fields.
 */
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

public class TableEntity : TableEntityKey, IEntity, IUpdateTrackingEntity
{
    public int ElementId { get; set; }
    public string? TitreTable { get; set; }
    public string? ProcDebut { get; set; }
    public string? ProcChargement { get; set; }
    public string? CondEffacement { get; set; }
    public string? NomTableLocale { get; set; }
    public string? ProcFin { get; set; }

    /// <summary>
    /// These three are nullable so a table that has not run yet keeps null rather than zero or a
    /// default date.
    /// </summary>
    public DateTime? DtMaj { get; set; }
    public int? NbEnr { get; set; }
    public long? TpsExec { get; set; }

    /// <summary>
    /// A byte; TableEntityProfile fills it with a (byte) cast of the model's ModeEffacement, so the
    /// stored value is narrowed to 0 through 255.
    /// </summary>
    public byte ModeEffacement { get; set; }
    public string? BDLocale { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
