/*
 * Adds a per-table lookup to the inherited instruction operations. It queries majic.INSTRUCTIONS
 * for the rows with a given TableId, reads them as InstructionModel, and converts them to
 * Instruction entities through the base class.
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
    /// Repository pour les instructions
    /// </summary>
    public class InstructionsRepository :
        BaseCrudWithUserRepository<Instruction, InstructionId, InstructionModel, InstructionModelKey>,
        IInstructionsRepository
    {
        public InstructionsRepository(IRepositoryServicesAggregate services) :
            base(services, LordarenDatabases.InfraElevage, "majic.INSTRUCTIONS")
        {
        }

        #region Méthodes

        public async Task<IReadOnlyCollection<Instruction>> GetAllByTableAsync(TableId tableId, CancellationToken cancellationToken)
        {
            // The strong id is unwrapped to the raw int that the SQL parameter needs.
            int tId = tableId.TId;

            // Only the table name is interpolated. The id value travels as the @tId parameter, and
            // Flatten is applied to the multi-line verbatim text.
            string sql = $@"SELECT * FROM {SqlTableName}
                     WHERE (TableId=@tId);".Flatten();

            // The anonymous object's property name tId is what binds it to @tId, so renaming the
            // local variable would break the query.
            IEnumerable<InstructionModel> models = await DB.QueryAsync<InstructionModel>(sql, new { tId }, cancellationToken: cancellationToken);

            return BuildEntities(models);
        }

        #endregion
    }
}
