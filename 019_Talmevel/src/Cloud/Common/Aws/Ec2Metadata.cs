/*
 * Reads the public host name from the instance metadata service and holds one process-wide
 * RegionEndpoint. That endpoint is either set explicitly or resolved on first use from the
 * instance's region. GetRegionEndpoint and SetRegionEndpoint share one lock, so the lazy fill and
 * an explicit override cannot interleave.
 */
using System.IO;
using System.Net;
using Amazon;

namespace Talmevel.Cloud.Common.Aws
{
    public class Ec2Metadata
    {
        public static string MetadataFormatUrl => Settings.Default.InstanceMetadataEndpoint + "/2008-09-01/meta-data/{0}";
        public const string DnsNameKey = "public-hostname";

        private static object regionEndpointLock = new object();
        private static RegionEndpoint regionEndpoint = null;


        public static string GetDnsName()
        {
            return GetUrlBody(string.Format(MetadataFormatUrl, DnsNameKey));
        }

        /// <summary>
        /// A null or empty region falls back to the configured default region name, so a machine
        /// with no known region still gets an endpoint.
        /// </summary>
        public static void SetRegionEndpoint(string region)
        {
            // create default if unspecified
            string regionName = !string.IsNullOrEmpty(region)
                                ? region
                                : Settings.Default.FallbackAmazonRegionEndpoint;

            lock (regionEndpointLock)
            {
                regionEndpoint = RegionEndpoint.GetBySystemName(regionName);
            }
        }

        public static RegionEndpoint GetRegionEndpoint()
        {
            lock (regionEndpointLock)
            {
                if (regionEndpoint == null)
                {
                    // Calling SetRegionEndpoint here while the lock is held works because C# locks
                    // are re-entrant on the same thread.
                    SetRegionEndpoint(ComputeEnvironment.InstanceMetadata.Region);
                }
                return regionEndpoint;
            }
        }

        private static string GetUrlBody(string url)
        {
            using (HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse())
            {
                // Error statuses already surface as exceptions from GetResponse. This check also
                // rejects other non-200 successes such as 204.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException("Failed to query metadata service.");
                }

                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
        }
    }
}
