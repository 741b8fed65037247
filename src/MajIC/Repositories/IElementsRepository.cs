using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Repository pour les éléments
/// </summary>
public interface IElementsRepository : ICrudWithUserRepository<Element, ElementId>
{
}
