/*
 * Gives reads, inserts with a caller-supplied key and deletes for program–element links, with no
 * update, plus queries by program.
 */
using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Repository pour les associations entre les éléments et les programmes
/// </summary>
public interface IProgElementsRepository :
    ISingleGetOperationsRepository<ProgElement, ProgElementId>,
    IDataInsertWithPkAndUser<ProgElement>,
    IDataDelete<ProgElementId>
{
    /// <summary>
    /// Returns the linked Element entities themselves, not the ProgElement links.
    /// </summary>
    Task<IReadOnlyCollection<Element>> GetAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken);

    /// <summary>
    /// Removes every link of one program in one call, and reports the outcome as a bool.
    /// </summary>
    Task<bool> DeleteAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken);
}
