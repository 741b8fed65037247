using GallaTor.Domain.Entities;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Type de job avec son dernier job créé et le nombre de ses jobs non terminés.
/// </summary>
public class JobTypeInfo : IEntity
{
    public JobTypeId? Id { get; set; }
    public JobId? LastCreatedJobId { get; set; }
    public DateTimeOffset? LastCreatedJobDate { get; set; }
    public int NbJobsPending { get; set; }
}
