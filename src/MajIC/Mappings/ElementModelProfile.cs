/*
 * Converts between the flat ElementModel and the Element entity. Model to entity is handed
 * entirely to the base class's BuildEntity, keyed by ElementId. Entity to model copies each field
 * by hand, renaming several entity names to the model's short ones, such as ProcedureDebut to
 * ProcDebut and NombreEnregistrements to NbEnr. It then lets the base class copy the audit fields.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings
{
    /// <summary>
    /// Mapping entre ElementModel et Element
    /// </summary>
    public sealed class ElementModelProfile : BaseUpdateTrackingMappingProfile<ElementModel, Element>
    {
        public ElementModelProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        protected override Element InternalMap(ElementModel src)
        {
            return BuildEntity<ElementId, Element>(src);
        }

        protected override ElementModel InternalMapBack(Element src)
        {
            // An entity whose Id is null maps to model Id 0. An Id of 12 maps to 12 via EId.
            int id = 0;

            if (src.Id is not null)
            {
                id = src.Id.EId;
            }

            ElementModel result = new()
            {
                Id = id,

                TypePanel = src.TypePanel,
                TitreLabel = src.TitreLabel,
                TitreElement = src.TitreElement,
                NumColonne = src.NumColonne,
                NumLigne = src.NumLigne,
                Description = src.Description,
                ProcDebut = src.ProcedureDebut,

                DtMaj = src.DateMaj,
                NbEnr = src.NombreEnregistrements,
                TpsExec = src.TempsExecution,
                ProcFin = src.ProcedureFin,
                ModeRechargement = src.ModeRechargement,
                BDProcDebut = src.BDProcedureDebut,
                BDProcFin = src.BDProcedureFin
            };

            // This fills UMaj, DMaj, UCre and DCre, which the initializer above leaves at their
            // defaults. It must run after result exists, because it writes into it.
            InternalMapUpdateTrackingFields(src, result);

            return result;
        }

        #endregion

        #endregion
    }
}
