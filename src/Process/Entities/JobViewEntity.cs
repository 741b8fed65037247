namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Décrit une vue jobs <see cref="JobEntity"/> v.s. <c>'vw_jobs'</c> en considérant que 
/// les types de jobs et les utilisateurs sont débrayés.
/// </summary>
public class JobViewEntity : JobEntity
{
    /// <summary>
    /// Name and priority of the job type, read from the view.
    /// </summary>
    public string JobTypeName { get; set; } = default!;

    public int JobTypePriority { get; set; }

    /// <summary>
    /// Login of the user who created the job.
    /// </summary>
    public string UserCreationLogin { get; set; } = default!;
}
