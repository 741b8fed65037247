/*
 * Holds a refresh program: its code as identity, a description and the tracking fields.
 */
using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Entities;

/// <summary>
/// Programme de rafraîchissement, identifié par un code.
/// </summary>
public class Programme : IEntity, IUpdateTrackingEntity
{
    /// <summary>
    /// ProgrammeId wraps a string, unlike the int ids of the other MajIC entities.
    /// </summary>
    public ProgrammeId? Id { get; set; }
    public string? Description { get; set; }
    public int UMaj { get; set; }
    public DateTime DMaj { get; set; }
    public int UCre { get; set; }
    public DateTime DCre { get; set; }
}
