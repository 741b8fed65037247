using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.Update.Models;

/// <inheritdoc cref="IModelKey"/>
public class AppFileModelKey : IModelKey
{
    /// <summary>
    /// Identifiant
    /// </summary>
    public int Id { get; set; }
}
