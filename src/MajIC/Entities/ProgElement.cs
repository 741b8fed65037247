using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Association entre un programme et un élément ; son identité est le couple des deux clés.
/// </summary>
public class ProgElement : IEntity, IUpdateTrackingEntity
{
    public ProgElementId? Id { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
