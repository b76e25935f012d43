using Amazon;

namespace Talmevel.Storage
{
    /// <summary>
    /// RegionEndpoint delegate for configuring AWS clients. Function must be thread safe.
    /// </summary>
    /// <returns>An AWS RegionEndpoint</returns>
    public delegate RegionEndpoint GetRegionEndpoint();
}
