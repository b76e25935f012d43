#pragma warning disable 1591 // warnings for missing doc comments.

using System;


using Talmevel.Common;
using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    /// <summary>
    /// AWS implementation of IComputeEnvironment.
    /// </summary>
    public class AwsComputeEnvironment : IComputeEnvironment
    {
        /// <summary>
        /// This uses the latest metadata path, unlike Ec2Metadata, which uses a dated version path.
        /// </summary>
        private const string InstanceMetadataRequestBaseUrl = "http://169.254.169.254/latest/meta-data";
        private InstanceMetadata instanceMetadata;

        /// <summary>
        /// Initializes a new instance of the <see cref="AwsComputeEnvironment"/> class.
        /// </summary>
        public AwsComputeEnvironment()
        {
        }
       
        /// <summary>
        /// Retrieves "instance-id" metadata value
        /// </summary>
        public InstanceMetadata InstanceMetadata
        {
            // The getter is not synchronized. Concurrent first calls may each query the metadata
            // service, and the last result wins.
            get
            {
                if (this.instanceMetadata == null)
                {
                    string instanceId = this.GetInstanceID();
                    // An empty ID returns Deployed metadata without caching it, so every later
                    // read queries the service again.
                    if (string.IsNullOrWhiteSpace(instanceId))
                    {
                        return new InstanceMetadata(ComputeEnvironmentType.Deployed, null, null);
                    }

                    this.instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Aws, this.GetRegion(), instanceId);
                }

                return this.instanceMetadata;
            }
        }

        /// <summary>
        /// Retrieves "availability-zone" metadata value and removes last character of the
        /// retrieved data in order to determine the current Region.
        /// </summary>
        /// <returns>The current RegionEndpoint.</returns>
        private string GetRegion()
        {
            string metadataString = GetMetadata("placement/availability-zone");
            // Drops the zone letter, for example "us-east-1a" becomes "us-east-1".
            return metadataString.Substring(0, metadataString.Length - 1);
        }

        private string GetInstanceID()
        {
            string instanceId = GetMetadata("instance-id");
            // An empty body, as opposed to a failed request, falls back to the host name.
            if (string.IsNullOrEmpty(instanceId))
            {
                instanceId = Environment.MachineName;
            }

            return instanceId;
        }
       
        /// <summary>
        /// Core logic to retrieve EC2 instance metadata.
        /// </summary>
        /// <returns>Desired EC2 instance metadata.</returns>
        private static string GetMetadata(string extension)
        {
            string metadataRequestUrl = InstanceMetadataRequestBaseUrl + "/" + extension;
            return GetMetadataResponse(metadataRequestUrl);
        }

        /// <summary> Helper method to get the result of a web request. </summary>
        /// <param name="metadataRequestUrl"> URL for the metadata to retrieve. </param>
        /// <returns> Response text (from the HTTP request). </returns>
        private static string GetMetadataResponse(string metadataRequestUrl)
        {
            string responseText = string.Empty;

            try
            {
                System.Net.WebRequest metaDataRequest = System.Net.WebRequest.Create(metadataRequestUrl);
                using (System.IO.StreamReader responseStreamReader = new System.IO.StreamReader(metaDataRequest.GetResponse().GetResponseStream()))
                {
                    responseText = responseStreamReader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.AWS_InstanceMetdata_RetrievalError, metadataRequestUrl, e);
                // The failure is logged and then rethrown, so ComputeEnvironment can switch to
                // deployed settings.
                throw new Exception(string.Format(EventDefinition.AWS_InstanceMetdata_RetrievalError.Message, metadataRequestUrl), e);
            }

            return responseText;
        }
    }
}
