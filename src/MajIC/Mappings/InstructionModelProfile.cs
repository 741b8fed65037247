/*
 * Converts between InstructionModel and the Instruction entity. Model to entity goes through the
 * base class's BuildEntity, keyed by InstructionId. Entity to model copies fields explicitly,
 * unwraps the strong table id to an int, and renames DateMaj, NombreEnregistrements and
 * TempsExecution to their short model names. The audit fields are copied last by the base class.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings
{
    /// <summary>
    /// Mapping entre InstructionModel et Instruction
    /// </summary>
    public sealed class InstructionModelProfile : BaseUpdateTrackingMappingProfile<InstructionModel, Instruction>
    {
        public InstructionModelProfile()
            : base(ProfileMode.BidirectionalStrict)
        {
        }

        #region Méthodes

        #region Implémentation de MappingProfile

        protected override Instruction InternalMap(InstructionModel src)
        {
            return BuildEntity<InstructionId, Instruction>(src);
        }

        protected override InstructionModel InternalMapBack(Instruction src)
        {
            // A null entity Id gives model Id 0.
            int id = 0;

            if (src.Id is not null)
            {
                id = src.Id.IId;
            }

            // Unlike Id, TableId is dereferenced without a null check, so the entity must carry a
            // table id or a NullReferenceException is thrown.
            InstructionModel result = new()
            {
                Id = id,

                TableId = src.TableId.TId,
                DbConnexion = src.DbConnexion,
                SqlText = src.SqlText,
                Ordre = src.Ordre,
                AvecDepartement = src.AvecDepartement,
                Departement = src.Departement,
                DtMaj = src.DateMaj,
                NbEnr = src.NombreEnregistrements,
                TpsExec = src.TempsExecution,
                TimeOut = src.TimeOut
            };

            // This copies the four audit fields into result after the initializer has built it.
            InternalMapUpdateTrackingFields(src, result);

            return result;
        }

        #endregion

        #endregion
    }
}
