/*
 * Adds to the CRUD operations a lookup of the tables filled by one element.
 */
using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Repository pour les tables
/// </summary>
public interface ITablesRepository : ICrudWithUserRepository<Table, TableId>
{
    /// <summary>
    /// Returns a read-only collection of the element's tables, which may be empty.
    /// </summary>
    Task<IReadOnlyCollection<Table>> GetAllByElementAsync(ElementId elemId, CancellationToken cancellationToken);
}
