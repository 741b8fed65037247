/*
 * Provides CRUD operations for programmes on majic.PROGRAMMES. It uses the base variant whose name
 * marks primary-key handling, matching the string Id of ProgrammeModelKey.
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
    /// Repository pour les programmes
    /// </summary>
    public class ProgrammesRepository :
        BaseCrudWithPkAndUserRepository<Programme, ProgrammeId, ProgrammeModel, ProgrammeModelKey>,
        IProgrammesRepository
    {
        /// <summary>
        /// The repository is bound to the PROGRAMMES table of the InfraElevage database. No extra
        /// methods are added.
        /// </summary>
        public ProgrammesRepository(IRepositoryServicesAggregate services) :
            base(services, LordarenDatabases.InfraElevage, "majic.PROGRAMMES")
        {
        }
    }
}
