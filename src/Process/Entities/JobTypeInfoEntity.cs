using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// DTO décrivant une entrée de la vue 'vw_job_types_info'
/// </summary>
public class JobTypeInfoEntity : JobTypeEntityKey, IEntity
{
    /// <summary>
    /// Null when no job of this type has been created.
    /// </summary>
    public Guid? LastCreatedJobId { get; set; }

    public DateTimeOffset? LastCreatedJobDate { get; set; }

    /// <summary>
    /// Number of jobs of this type still pending.
    /// </summary>
    public int NbJobsPending { get; set; }
}
