/*
 * Points the base Dapper checker at the InfraElevage database and hands it the service provider.
 */
using System;
using GallaTor.Data;
using Lordaren.Core.Data;

namespace Lordaren.InfraElevage.Data;

public class InfraElevageDataChecker : BaseDapperDBChecker<InfraElevageDapperDataWorker>
{
    public InfraElevageDataChecker(IServiceProvider serviceProvider)
        : base(serviceProvider, LordarenDatabases.InfraElevage)
    {
    }
}
