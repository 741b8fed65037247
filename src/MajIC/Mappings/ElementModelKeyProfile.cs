/*
 * Converts in both directions between an element's integer key model and its strongly typed
 * ElementId. InternalMap wraps the model's Id in a new ElementId. InternalMapBack reads EId into a
 * fresh ElementModelKey.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings
{
    /// <summary>
    /// Mapping entre ElementModelKey et ElementId
    /// </summary>
    public sealed class ElementModelKeyProfile : MappingProfile<ElementModelKey, ElementId>
    {
        public ElementModelKeyProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        /// <summary>
        /// There is no null check on src, so a null key model throws here rather than yielding a
        /// null id.
        /// </summary>
        protected override ElementId InternalMap(ElementModelKey src)
        {
            return new ElementId(src.Id);
        }

        protected override ElementModelKey InternalMapBack(ElementId src)
        {
            ElementModelKey result = new()
            {
                Id = src.EId
            };

            return result;
        }

        #endregion

        #endregion
    }
}
