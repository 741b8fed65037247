namespace Lordaren.InfraElevage.Process.Models;

// <!-- ========= Class ========= -->

/// <summary> Le modèle de base des élements de la classe <see cref="Entities.JobView"/>.</summary>
public class JobViewModel : JobModel
{
    /// <see cref="Entities.JobView.JobTypeName"/>
    public string JobTypeName { get; set; } = string.Empty;

    /// <see cref="Entities.JobView.JobTypePriority"/>
    public int JobTypePriority { get; set; }

    /// <see cref="Entities.JobView.UserCreationLogin"/>
    public string UserCreationLogin { get; set; } = string.Empty;
}
