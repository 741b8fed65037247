using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// DTO associant un programme et un élément.
/// <para>
/// La classe dérive de <see cref="ProgElementEntityKey"/> : en 'composite id', la clé est la 
/// concaténation de 'ELEM_id' et 'PROG_id'. Elle ne porte que les champs de suivi.
/// </para>
/// </summary>
public class ProgElementEntity : ProgElementEntityKey, IEntity, IUpdateTrackingEntity
{
    /// <summary>
    /// UMaj and DMaj record the last update; UCre and DCre record the creation.
    /// </summary>
    public int UMaj { get; set; }

    public DateTime DMaj { get; set; }

    public int UCre { get; set; }

    public DateTime DCre { get; set; }
}
