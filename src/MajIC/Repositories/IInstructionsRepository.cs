/*
 * Adds to the CRUD operations a lookup of every instruction that belongs to one table.
 */
using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Repository pour les instructions
/// </summary>
public interface IInstructionsRepository : ICrudWithUserRepository<Instruction, InstructionId>
{
    /// <summary>
    /// Returns a read-only collection, which may be empty, for the given table.
    /// </summary>
    Task<IReadOnlyCollection<Instruction>> GetAllByTableAsync(TableId tableId, CancellationToken cancellationToken);
}
