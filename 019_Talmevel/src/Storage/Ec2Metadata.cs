#pragma warning disable 1591

using System;
using System.IO;
using System.Net;

using Amazon;

using Talmevel.Cloud.Common;
using Talmevel.Shared;

namespace Talmevel.Storage
{
    /// <summary>
    /// Resolves the region for AWS calls once per process and caches it in a static shared by all
    /// callers.
    /// </summary>
    public class Ec2Metadata
    {
        //the Metadata formatted URL
        public const string MetadataFormatUrl = "http://169.254.169.254/2008-09-01/meta-data/{0}";
        public const string DnsNameKey = "public-hostname";

        /// <summary>
        /// Guards regionEndpoint. GetRegionEndpoint calls SetRegionEndpoint while holding this
        /// lock, which works because C# locks are re-entrant on the same thread.
        /// </summary>
        private static object regionEndpointLock = new object();

        //the AmazonRegionEndpint representing this instance's endpoint 
        private static RegionEndpoint regionEndpoint = null;

        // <returns>The DNS name of the current instance</returns>
        public static string GetDnsName()
        {
            // Queries the metadata service directly. This throws if the service cannot be reached
            // or answers with a non-OK status.
            return GetUrlBody(String.Format(MetadataFormatUrl, DnsNameKey));
        }

        /// <summary>
        /// Set the desired region for AWS calls made through this code.
        /// </summary>
        public static void SetRegionEndpoint(string region)
        {
            // A null or empty region falls back to the configured region, so an off-cloud host
            // still gets an endpoint.
            string regionName = !string.IsNullOrEmpty(region) ? region : Talmevel.Settings.SettingsProvider<Talmevel.Cloud.Common.Settings>.Default.FallbackAmazonRegionEndpoint;

           lock (regionEndpointLock)
           {
               // Replaces any endpoint cached earlier, including one computed by
               // GetRegionEndpoint.
               regionEndpoint = RegionEndpoint.GetBySystemName(regionName);
           }
        }

        /// <summary>
        /// Gets the endpoint of the instance, or the configured endpoint
        /// if not on an EC2 instance.
        /// </summary>
        public static RegionEndpoint GetRegionEndpoint()
        {
            lock (regionEndpointLock)
            {
                // Only the first call resolves the region. Later calls return the cached endpoint
                // even if the instance metadata changes.
                if (regionEndpoint == null)
                {
                    // Deployed or failed-over metadata carries a configured or null region, and a
                    // null region ends up at the fallback setting through SetRegionEndpoint.
                    SetRegionEndpoint(ComputeEnvironment.InstanceMetadata.Region);
                }
                return regionEndpoint;
            }
        }

        /// <summary>
        /// Query the Url, and return the Body
        /// </summary>
        /// <param name="url">URL to use</param>
        /// <returns>Body of html</returns>
        private static string GetUrlBody(string url)
        {
            using (var response = (HttpWebResponse)WebRequest.Create(url).GetResponse())
            {
                // Non-OK responses are turned into a WebException so callers never read an error
                // body as if it were metadata.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException("Failed to query metadata service.");
                }

                using (var stream = response.GetResponseStream())
                {
                    using (var sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }
    }
}
