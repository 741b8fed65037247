/*
 * Converts between JobTypeModel and the JobType entity. Model to entity is built by the base
 * class's BuildEntity, keyed by JobTypeId. Entity to model copies the id, priority, name and
 * description by hand.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;

namespace Lordaren.InfraElevage.Process.Mappings
{
    /// <summary>
    /// Mapping entre JobTypeModel et JobType
    /// </summary>
    public sealed class JobTypeModelProfile : MappingProfile<JobTypeModel, JobType>
    {
        public JobTypeModelProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        protected override JobType InternalMap(JobTypeModel src)
        {
            return BuildEntity<StrongIds.JobTypeId, JobType>(src);
        }

        protected override JobTypeModel InternalMapBack(JobType src)
        {
            // A null entity Id yields model Id 0. Otherwise the int is read through JtId.
            int id = 0;

            if (src.Id is not null)
            {
                id = src.Id.JtId;
            }

            JobTypeModel result = new()
            {
                Id = id,
                Priority = src.Priority,
                Name = src.Name,
                Description = src.Description
            };

            return result;
        }

        #endregion

        #endregion
    }
}
