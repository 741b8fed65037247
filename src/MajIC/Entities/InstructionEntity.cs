using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// DTO décrivant une entrée de la table 'import_ic_instructions'.
/// <see cref="IUpdateTrackingEntity"/>.
/// </summary>
public class InstructionEntity : InstructionEntityKey, IEntity, IUpdateTrackingEntity
{
    /// <summary>
    /// Identifier of the table targeted by the instruction.
    /// </summary>
    public int TableId { get; set; }

    /// <summary>
    /// Connexion base sur laquelle l'instruction doit être éxécutée.
    /// </summary>
    public byte DbConnexion { get; set; }

    /// <summary>
    /// SQL à executer. 
    /// </summary>
    public string? SqlText { get; set; }

    /// <summary>
    /// Ordre dans la collection des instructions associées à un élément.
    /// <para>
    /// Ordre is a byte, so a table holds at most 256 distinct step positions.
    /// </para>
    /// </summary>
    public byte Ordre { get; set; }

    /// <summary>
    /// Avec département ?
    /// </summary>
    public bool AvecDepartement { get; set; }

    /// <summary>
    /// Départment.
    /// <para>
    /// Si null et AvecDepartement = true alors tous les départements.
    /// </para>
    /// </summary>
    public string? Departement { get; set; }

    /// <summary>
    /// Statistics of the last run; null when the step has not run.
    /// </summary>
    public DateTime? DtMaj { get; set; }

    public int? NbEnr { get; set; }

    public long? TpsExec { get; set; }

    public int TimeOut { get; set; }

    /// <summary>
    /// UMaj and DMaj record the last update; UCre and DCre record the creation.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
