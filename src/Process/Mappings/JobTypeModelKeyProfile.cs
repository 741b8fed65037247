/*
 * Converts in both directions between a job type's integer key model and its strongly typed
 * JobTypeId. InternalMap wraps Id in a new JobTypeId. InternalMapBack copies JtId into a new
 * JobTypeModelKey.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.Process.Models;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Mappings
{
    /// <summary>
    /// Mapping entre JobTypeModelKey et JobTypeId
    /// </summary>
    public sealed class JobTypeModelKeyProfile : MappingProfile<JobTypeModelKey, JobTypeId>
    {
        public JobTypeModelKeyProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        /// <summary>
        /// The key's raw int is wrapped in the strong id. The reverse direction reads it back
        /// through JtId.
        /// </summary>
        protected override JobTypeId InternalMap(JobTypeModelKey src)
        {
            return new JobTypeId(src.Id);
        }

        protected override JobTypeModelKey InternalMapBack(JobTypeId src)
        {
            JobTypeModelKey result = new()
            {
                Id = src.JtId
            };

            return result;
        }

        #endregion

        #endregion
    }
}
