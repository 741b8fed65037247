/*
 * Holds the system settings that a database worker needs, on top of the shared worker options.
 */
using GallaTor.Data;
using Lordaren.Core.Security;

namespace Lordaren.InfraElevage.Data;

public class InfraElevageDBWorkerOptions : DBWorkerOptions
{
    public InfraElevageDBWorkerOptions(SystemSettings systemCredentials)
    {
        SystemCredentials = systemCredentials;
    }

    public SystemSettings SystemCredentials { get; }
}
