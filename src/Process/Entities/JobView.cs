namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>
/// Job avec le nom et la priorité de son type et le login de son créateur.
/// </summary>
public class JobView : Job
{
    public string JobTypeName { get; set; } = string.Empty;
    public int JobTypePriority { get; set; }
    public string UserCreationLogin { get; set; } = string.Empty;
}
