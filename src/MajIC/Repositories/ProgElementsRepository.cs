/*
 * Manages the rows of majic.PROG_ELEMENTS that link programmes to elements. Public CRUD methods
 * forward to the protected Internal operations of the updatable base repository. The key is
 * composite, a programme id plus an element id, and inserts take it from the caller. It also adds
 * two programme-scoped operations. One joins to majic.ELEMENTS to read a programme's elements in
 * grid order. The other removes all of a programme's links in one DELETE.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GallaTor.Data;
using GallaTor.Data.Repositories;
using GallaTor.Domain;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Extensions;
using Lordaren.Core.Data;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories
{
    /// <summary>
    /// Repository pour les associations entre les éléments et les programmes
    /// </summary>
    public class ProgElementsRepository :
        RootUpdatableWithUserRepository<ProgElement, ProgElementId, ProgElementModel, ProgElementModelKey>,
        IProgElementsRepository
    {
        public ProgElementsRepository(IRepositoryServicesAggregate services) :
            base(services, LordarenDatabases.InfraElevage, "majic.PROG_ELEMENTS")
        {
        }

        #region Méthodes

        #region Opérations CRUD

        /// <summary>
        /// Each CRUD method below only exposes the matching protected base operation and returns
        /// its result unchanged.
        /// </summary>
        public async Task<ProgElement> GetByIdAsync(ProgElementId id, CancellationToken cancellationToken)
        {
            ProgElement result = await InternalGetByIdAsync(id, cancellationToken);

            return result;
        }

        public async Task<IReadOnlyCollection<ProgElement>> GetAllAsync(CancellationToken cancellationToken)
        {
            IReadOnlyCollection<ProgElement> result = await InternalGetAllAsync(cancellationToken);

            return result;
        }

        /// <summary>
        /// The WithPk inserts write the key supplied in the entity instead of one generated by the
        /// database.
        /// </summary>
        public async Task<bool> InsertWithPkAsync(ProgElement entity, UserId userId, CancellationToken cancellationToken)
        {
            bool result = await InternalInsertWithPkAsync(entity, userId, cancellationToken);

            return result;
        }

        public async Task<ProgElement> InsertGetEntityWithPkAsync(ProgElement entity, UserId userId, CancellationToken cancellationToken)
        {
            ProgElement result = await InternalInsertGetEntityWithPkAsync(entity, userId, cancellationToken);

            return result;
        }

        public async Task<bool> DeleteAsync(ProgElementId id, CancellationToken cancellationToken)
        {
            bool result = await InternalDeleteAsync(id, cancellationToken);

            return result;
        }

        #endregion

        /// <summary>
        /// The result is Element entities rather than links, because it reads whole element rows
        /// through the link table.
        /// </summary>
        public async Task<IReadOnlyCollection<Element>> GetAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken)
        {
            string pId = progId.PId;

            // The link table is SqlTableName, while the elements table is named through
            // BuildDbObjectName. Ordering by NumColonne then NumLigne means column 1 row 2 comes
            // before column 2 row 1.
            string sql = $@"SELECT el.*
                     FROM {BuildDbObjectName("majic.ELEMENTS")} el
                     INNER JOIN {SqlTableName} pe ON (el.Id=pe.ElementId)
                     WHERE (pe.ProgrammeId=@pId)
                     ORDER BY el.NumColonne ASC, el.NumLigne ASC;".Flatten();

            // The selected el.* columns are read as ElementModel, not ProgElementModel.
            IEnumerable<ElementModel> models = await DB.QueryAsync<ElementModel>(sql, new { pId }, cancellationToken: cancellationToken);

            // BuildOtherEntities is used because the models belong to a different entity type than
            // this repository's own.
            return BuildOtherEntities<Element>(models);
        }

        public async Task<bool> DeleteAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken)
        {
            string pId = progId.PId;

            string sql = $@"DELETE FROM {SqlTableName}
                     WHERE (ProgrammeId=@pId);".Flatten();

            int nbAffectedRows = await DB.ExecuteAsync(sql, new { pId }, cancellationToken: cancellationToken);

            // The result is true even when nothing was deleted. For example, a programme with 3
            // links gives 3 rows and true, and one with none gives 0 and still true.
            return nbAffectedRows >= 0;
        }

        #endregion
    }
}
