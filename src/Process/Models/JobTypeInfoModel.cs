using GallaTor.Core.Identifiers;
using GallaTor.Domain.Models;

using Lordaren.InfraElevage.Process.Models;

namespace Lordaren.InfraElevage.Process.Models;

// <!-- ========= Class ========= -->

/// <summary> Le modèle de base des élements de la classe <see cref="Entities.JobTypeInfo"/>.</summary>
public class JobTypeInfoModel : JobTypeModelKey, IModel
{
    /// <summary>
    /// Clé du dernier job créé dans le type de job concerné, ou <c>null</c> si aucun job n'a encore été créé dans ce type de job.
    /// </summary>
    public Guid? LastCreatedJobId { get; set; }

    /// <summary>
    /// Date de création du dernier job créé dans le type de job concerné, ou <c>null</c> si aucun job n'a encore été créé dans ce type de job.
    /// </summary>
    public DateTimeOffset? LastCreatedJobDate { get; set; }

    /// <summary> Le nombre de jobs aux status non terminé (attente d'exécution ou en cours d'exécution). </summary>
    public int NbJobsPending { get; set; }
}
