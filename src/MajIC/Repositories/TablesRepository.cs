/*
 * Adds a per-element lookup to the inherited table operations. It selects the majic.TABLES rows
 * whose ElementId matches, reads them as TableModel, and turns them into Table entities through
 * the base class.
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
    /// Repository pour les tables
    /// </summary>
    public class TablesRepository :
        BaseCrudWithUserRepository<Table, TableId, TableModel, TableModelKey>,
        ITablesRepository
    {
        public TablesRepository(IRepositoryServicesAggregate services) :
            base(services, LordarenDatabases.InfraElevage, "majic.TABLES")
        {
        }

        #region Méthodes

        public async Task<IReadOnlyCollection<Table>> GetAllByElementAsync(ElementId elemId, CancellationToken cancellationToken)
        {
            // The strong id is unwrapped to the int that the ElementId column holds.
            int eId = elemId.EId;

            // The table name comes from SqlTableName, and the element id is passed as the @eId
            // parameter, not spliced into the text.
            string sql = $@"SELECT * FROM {SqlTableName}
                     WHERE (ElementId=@eId);".Flatten();

            // The anonymous member eId must keep the same name as @eId in the SQL.
            IEnumerable<TableModel> models = await DB.QueryAsync<TableModel>(sql, new { eId }, cancellationToken: cancellationToken);

            return BuildEntities(models);
        }

        #endregion
    }
}
