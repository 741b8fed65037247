/*
 * Stores a programme's description next to the UMaj, DMaj, UCre and DCre tracking fields, which
 * ProgrammeEntityProfile fills through its update-tracking helper.
 */
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

public class ProgrammeEntity : ProgrammeEntityKey, IEntity, IUpdateTrackingEntity
{
    public string? Description { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
