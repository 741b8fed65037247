using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// One SQL step run against a local table, ordered within its table by Ordre.
/// </summary>
public class InstructionEntity : InstructionEntityKey, IEntity, IUpdateTrackingEntity
{
    public int TableId { get; set; }
    public byte DbConnexion { get; set; }
    public string? SqlText { get; set; }
    /// <summary>
    /// Ordre is a byte, so a table holds at most 256 distinct step positions.
    /// </summary>
    public byte Ordre { get; set; }
    public bool AvecDepartement { get; set; }
    public string? Departement { get; set; }

    /// <summary>
    /// Statistics of the last run; null when the step has not run.
    /// </summary>
    public DateTime? DtMaj { get; set; }
    public int? NbEnr { get; set; }
    public long? TpsExec { get; set; }
    public int TimeOut { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
