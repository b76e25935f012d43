using System;
using System.Net;
using System.IO;
using Amazon;
using Amazon.S3;
using Talmevel.Shared;
using Talmevel.Shared.ComputeEnvironment;

//! @addtogroup StorageLib
//! @{
namespace Talmevel.Storage
{
	/*!
	 * \class Ec2Metadata
	 * \namespace Talmevel.Storage
     * \ingroup StorageLib
	 * \brief Statics methods for pulling EC2 instance metadata from the EC2 metaservice 
	 *  endpoint.
	 */
    public class Ec2Metadata
    {
        /// <summary>
        /// {0} is replaced by a metadata path such as DnsNameKey, and the body is returned as text.
        /// </summary>
        public const string MetadataFormatUrl = "http://169.254.169.254/2008-09-01/meta-data/{0}";

        //Paths
        public const string DnsNameKey = "public-hostname";

        /*
         * Get the DNS name for this machine
         */
        public static string GetDnsName()
        {
            return GetUrlBody(String.Format(MetadataFormatUrl, DnsNameKey));
        }

        //
        // Get the endpoint for this machine
        //
        private static object regionEndpointLock = new object();
        private static RegionEndpoint regionEndpoint = null;

        public static void SetRegionEndpoint(string region)
        {
            // The lock serializes writers with GetRegionEndpoint's lazy initialization.
            lock (regionEndpointLock)
            {
                Ec2Metadata.regionEndpoint = RegionEndpoint.GetBySystemName(region);
            }
        }

        public static RegionEndpoint GetRegionEndpoint()
        {
            lock (regionEndpointLock)
            {
                if (Ec2Metadata.regionEndpoint == null)
                {
                    // C# locks are re-entrant, so calling SetRegionEndpoint while holding the same
                    // lock does not deadlock. The region is fetched only once, on first use.
                    Ec2Metadata.SetRegionEndpoint(InstanceMetadata.Region);
                }

                return Ec2Metadata.regionEndpoint;
            }
        }

        /*
         * Simple function to call the meta-value specified url and return the result
         */
        private static string GetUrlBody(string url)
        {
            using (HttpWebResponse response = (HttpWebResponse) WebRequest.Create(url).GetResponse())
            {
                // GetResponse already throws WebException for error status codes. This check also
                // rejects any other non-200 success response.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException("Failed to query metadata service.");
                }

                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }
    }
}
