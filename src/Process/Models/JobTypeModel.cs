using GallaTor.Core.Identifiers;
using GallaTor.Domain.Models;

using Lordaren.InfraElevage.Process.Models;

namespace Lordaren.InfraElevage.Process.Models;

// <!-- ========= Class ========= -->

/// <summary> Le modèle de base des élements de la classe <see cref="Entities.JobType"/>.</summary>
public class JobTypeModel : JobTypeModelKey, IModel
{
    /// <see cref="Entities.JobType.Priority"/>
    public int Priority { get; set; }

    /// <see cref="Entities.JobType.Name"/>
    public string Name { get; set; } = string.Empty;

    /// <see cref="Entities.JobType.Description"/>
    public string? Description { get; set; }
}

/// <summary> Le modèle de clé des élements de la classe <see cref="Entities.JobType"/>.</summary>
public class JobTypeModelKey : IModelKey
{
    /// <inheritdoc cref="GallaTor.Domain.Models.IModelKey.Id"/>
    /// <remarks>Type de la propriété <see cref="GallaTor.Core.Identifiers.IntId"/>.</remarks>
    public int Id { get; set; }
}
