/*
 * Holds one SQL statement used to load a table, with its connection number, position, optional
 * department, timeout, last-run statistics and tracking fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Instruction SQL exécutée pour charger une table, dans l'ordre de ses instructions.
/// </summary>
public class Instruction : IEntity, IUpdateTrackingEntity
{
    public InstructionId? Id { get; set; }
    /// <summary>
    /// Declared non-null but starts as null!, so it must be set before the instruction is used.
    /// </summary>
    public TableId TableId { get; set; } = null!;
    public byte DbConnexion { get; set; }
    public string? SqlText { get; set; }
    /// <summary>
    /// A byte, so a table holds at most 256 distinct positions (0 to 255).
    /// </summary>
    public byte Ordre { get; set; }
    public bool AvecDepartement { get; set; }
    public string? Departement { get; set; }
    [Column("DtMaj")]
    public DateTime? DateMaj { get; set; }
    [Column("NbEnr")]
    public int? NombreEnregistrements { get; set; }
    [Column("TpsExec")]
    public long? TempsExecution { get; set; }
    /// <summary>
    /// An int with no unit given in the code.
    /// </summary>
    public int TimeOut { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
