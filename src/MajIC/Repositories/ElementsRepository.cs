/*
 * Provides create, read, update and delete operations for elements by binding the base repository
 * to the element entity, strong id, model and key types. No extra queries are added here.
 */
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
    /// Repository pour les éléments
    /// </summary>
    public class ElementsRepository :
        BaseCrudWithUserRepository<Element, ElementId, ElementModel, ElementModelKey>,
        IElementsRepository
    {
        /// <summary>
        /// The repository is bound to majic.ELEMENTS in the InfraElevage database. SqlTableName in
        /// the base class is derived from this name.
        /// </summary>
        public ElementsRepository(IRepositoryServicesAggregate services) :
            base(services, LordarenDatabases.InfraElevage, "majic.ELEMENTS")
        {
        }
    }
}
