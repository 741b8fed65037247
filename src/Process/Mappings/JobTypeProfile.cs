/*
 * Maps job types, their integer keys and the per-type summary rows of vw_job_types_info to their
 * models, in both directions. JobTypeInfoEntity inherits JobTypeEntityKey, so the JobType and
 * JobTypeInfo profiles both read their id as a JobTypeId through BuildDataModel. Writing back
 * rebuilds each row by hand and turns a null Id into 0. None of these profiles copies tracking
 * fields.
 */
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.Process.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="JobTypeEntityKey"/> et <see cref="JobTypeId"/>.
/// </summary>
public sealed class JobTypeEntityKeyProfile : MappingProfile<JobTypeEntityKey, JobTypeId>
{
    public JobTypeEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobTypeId ProcessMap(IMapper mapper, JobTypeEntityKey src)
    {
        return new JobTypeId(src.Id);
    }

    protected override JobTypeEntityKey ProcessMapBack(IMapper mapper, JobTypeId src)
    {
        return new JobTypeEntityKey
        {
            Id = src.JtId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="JobTypeEntity"/> et <see cref="JobType"/>.
/// </summary>
public sealed class JobTypeEntityProfile : MappingProfile<JobTypeEntity, JobType>
{
    public JobTypeEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobType ProcessMap(IMapper mapper, JobTypeEntity src)
    {
        return BuildDataModel<JobTypeId, JobType>(src);
    }

    protected override JobTypeEntity ProcessMapBack(IMapper mapper, JobType src)
    {
        // A job type model with a null Id maps to Id 0.
        int id = 0;

        if (src.Id != null)
        {
            id = src.Id.JtId;
        }

        // Only the table's own columns are set: the Id, Priority, Name and Description.
        return new JobTypeEntity
        {
            Id = id,
            Priority = src.Priority,
            Name = src.Name,
            Description = src.Description
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="JobTypeInfoEntity"/> et <see cref="JobTypeInfo"/>.
/// </summary>
public sealed class JobTypeInfoEntityProfile : MappingProfile<JobTypeInfoEntity, JobTypeInfo>
{
    public JobTypeInfoEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override JobTypeInfo ProcessMap(IMapper mapper, JobTypeInfoEntity src)
    {
        // The summary shares the job type's key, so its id type is JobTypeId rather than a key of
        // its own.
        return BuildDataModel<JobTypeId, JobTypeInfo>(src);
    }

    protected override JobTypeInfoEntity ProcessMapBack(IMapper mapper, JobTypeInfo src)
    {
        // Same null guard as for job types: a summary with no Id is written with Id 0.
        int id = 0;

        if (src.Id != null)
        {
            id = src.Id.JtId;
        }

        // The ?. unwrap turns a missing last job id into a null LastCreatedJobId instead of
        // throwing. LastCreatedJobDate and NbJobsPending are copied unchanged.
        return new JobTypeInfoEntity
        {
            Id = id,
            LastCreatedJobId = src.LastCreatedJobId?.JId,
            LastCreatedJobDate = src.LastCreatedJobDate,
            NbJobsPending = src.NbJobsPending
        };
    }
}
