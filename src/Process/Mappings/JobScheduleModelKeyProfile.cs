using GallaTor.Mapping;

using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Mappings;

// <!-- ========= Classes ========= -->

/// <summary>Le profil de mapping du modèle <see cref="JobScheduleModelKey"/>.</summary>
public sealed class JobScheduleModelKeyProfile
    : MappingProfile<JobScheduleModelKey, JobScheduleId>
{
    /// <inheritdoc/>
    /// <remarks>Construction standard du profil de mapping.</remarks>
    public JobScheduleModelKeyProfile()
        : base(ProfileMode.Standard)
    {
    }

    /// <inheritdoc/>
    /// <remarks>Propriétés identiques, pas de transformation spéciale.</remarks>
    protected override JobScheduleId InternalMap(JobScheduleModelKey src) => new(src.Id);

    /// <inheritdoc/>
    /// <remarks>Propriétés identiques, pas de transformation spéciale.</remarks>
    protected override JobScheduleModelKey InternalMapBack(JobScheduleId src) => new()
    {
        Id = src.JsId
    };
}
