using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Repository pour les programmes
/// </summary>
public interface IProgrammesRepository :
    ISingleGetOperationsRepository<Programme, ProgrammeId>,
    IDataInsertWithPkAndUser<Programme>,
    IDataUpdateWithUser<Programme>,
    IDataDelete<ProgrammeId>
{
}
