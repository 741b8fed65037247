using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Link row between a programme and an element, carrying only tracking fields.
/// </summary>
public class ProgElementEntity : ProgElementEntityKey, IEntity, IUpdateTrackingEntity
{
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
