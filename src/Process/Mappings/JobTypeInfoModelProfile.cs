/*
 * Converts between JobTypeInfoModel and the JobTypeInfo entity. Model to entity goes through the
 * base class's BuildEntity, keyed by JobTypeId. Entity to model copies the id, the last created
 * job and its date, and the pending job count.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Models;

namespace Lordaren.InfraElevage.Process.Mappings
{
    /// <summary>
    /// Mapping entre JobTypeInfoModel et JobTypeInfo
    /// </summary>
    public sealed class JobTypeInfoModelProfile : MappingProfile<JobTypeInfoModel, JobTypeInfo>
    {
        public JobTypeInfoModelProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        protected override JobTypeInfo InternalMap(JobTypeInfoModel src)
        {
            return BuildEntity<StrongIds.JobTypeId, JobTypeInfo>(src);
        }

        protected override JobTypeInfoModel InternalMapBack(JobTypeInfo src)
        {
            int id = 0;

            // A null Id leaves 0 in the model.
            if (src.Id is not null)
            {
                id = src.Id.JtId;
            }

            JobTypeInfoModel result = new()
            {
                Id = id,
                LastCreatedJobId = src.LastCreatedJobId?.JId,
                LastCreatedJobDate = src.LastCreatedJobDate,
                NbJobsPending = src.NbJobsPending
            };

            return result;
        }

        #endregion

        #endregion
    }
}
