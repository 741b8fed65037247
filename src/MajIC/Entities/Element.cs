/*
 * Holds one screen element of a refresh program as a mutable row: its panel type, titles, grid
 * position, start and end procedures with their databases, reload mode, last-run statistics and
 * update tracking fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Élément d'écran d'un programme de rafraîchissement, avec sa position, ses procédures et ses
/// statistiques de dernière exécution.
/// </summary>
public class Element : IEntity, IUpdateTrackingEntity
{
    public ElementId? Id { get; set; }
    public int TypePanel { get; set; }
    public string? TitreLabel { get; set; }
    public string? TitreElement { get; set; }
    /// <summary>
    /// NumColonne and NumLigne are bytes, so a position runs from 0 to 255.
    /// </summary>
    public byte NumColonne { get; set; }
    public byte NumLigne { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Properties marked with [Column] are stored under the shorter column name given, for example
    /// ProcedureDebut in ProcDebut.
    /// </summary>
    [Column("ProcDebut")]
    public string? ProcedureDebut { get; set; }
    [Column("DtMaj")]
    public DateTime? DateMaj { get; set; }
    /// <summary>
    /// NombreEnregistrements and TempsExecution are nullable, so a row can have no recorded
    /// statistics.
    /// </summary>
    [Column("NbEnr")]
    public int? NombreEnregistrements { get; set; }
    [Column("TpsExec")]
    public long? TempsExecution { get; set; }
    [Column("ProcFin")]
    public string? ProcedureFin { get; set; }
    public byte ModeRechargement { get; set; }
    [Column("BDProcDebut")]
    public string? BDProcedureDebut { get; set; }
    [Column("BDProcFin")]
    public string? BDProcedureFin { get; set; }
    /// <summary>
    /// UMaj and UCre are user ids stored as plain ints, unlike the typed UserId used by jobs.
    /// </summary>
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
