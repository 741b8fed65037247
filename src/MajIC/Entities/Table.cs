/*
 * Holds one local table filled by an element: its title, start, load and end procedures, erase
 * conditions and mode, local table and database names, last-run statistics and tracking fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Table locale remplie par un élément, avec ses procédures de chargement, sa règle d'effacement et
/// ses statistiques de dernière exécution.
/// </summary>
public class Table : IEntity, IUpdateTrackingEntity
{
    public TableId? Id { get; set; }
    /// <summary>
    /// Required link to the owning element. It starts as null!, so it must be assigned before use.
    /// </summary>
    public ElementId ElementId { get; set; } = null!;
    public string? TitreTable { get; set; }
    [Column("ProcDebut")]
    public string? ProcedureDebut { get; set; }
    [Column("ProcChargement")]
    public string? ProcedureChargement { get; set; }
    /// <summary>
    /// ConditionsEffacement maps to the CondEffacement column through [Column].
    /// </summary>
    [Column("CondEffacement")]
    public string? ConditionsEffacement { get; set; }
    public string? NomTableLocale { get; set; }
    [Column("ProcFin")]
    public string? ProcedureFin { get; set; }
    [Column("DtMaj")]
    public DateTime? DateMaj { get; set; }
    [Column("NbEnr")]
    public int? NombreEnregistrements { get; set; }
    [Column("TpsExec")]
    public long? TempsExecution { get; set; }
    /// <summary>
    /// ModeEffacement is a byte, so the code cannot tell which values are meaningful.
    /// </summary>
    public byte ModeEffacement { get; set; }
    public string? BDLocale { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
