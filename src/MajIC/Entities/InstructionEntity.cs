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
    public string SqlText { get; set; } = default!;

    /// <summary>
    /// Ordre dans la collection des instructions associées à un élément.
    /// </summary>
    public int Ordre { get; set; }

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
    public int? Departement { get; set; }

    public DateTime DtMaj { get; set; }

    /// <summary>
    /// Record count and execution time of the last run.
    /// </summary>
    public int NbEnr { get; set; }

    public decimal TpsExec { get; set; }

    /// <summary>
    /// Null when no timeout is set for the instruction.
    /// </summary>
    public int? TimeOut { get; set; }

    /// <summary>
    /// UMaj and DMaj record the last update; UCre and DCre record the creation.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
