/*
 * Converts in both directions between an instruction's integer key model and its strongly typed
 * InstructionId. InternalMap wraps Id in a new InstructionId. InternalMapBack copies IId into a
 * new InstructionModelKey.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings
{
    /// <summary>
    /// Mapping entre InstructionModelKey et InstructionId
    /// </summary>
    public sealed class InstructionModelKeyProfile : MappingProfile<InstructionModelKey, InstructionId>
    {
        public InstructionModelKeyProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        /// <summary>
        /// The model's plain int becomes the strong id. The reverse direction below reads it back
        /// through IId.
        /// </summary>
        protected override InstructionId InternalMap(InstructionModelKey src)
        {
            return new InstructionId(src.Id);
        }

        protected override InstructionModelKey InternalMapBack(InstructionId src)
        {
            InstructionModelKey result = new()
            {
                Id = src.IId
            };

            return result;
        }

        #endregion

        #endregion
    }
}
