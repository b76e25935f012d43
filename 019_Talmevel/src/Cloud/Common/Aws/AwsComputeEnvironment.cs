/*
 * Works out who the current machine is by asking the instance metadata service over HTTP, then
 * reads its Environment and Role tags through the EC2 tag API with instance-profile credentials.
 * The InstanceMetadata getter drives the whole path: it calls GetInstanceID and then GetRegion,
 * and both go through GetMetadata and GetMetadataResponse. A complete result is cached in the
 * instanceMetadata field. A failed metadata request is logged and rethrown, so the caller gets an
 * exception rather than partial data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using Amazon.Runtime;

using Talmevel.Common;
using Talmevel.Aws;
using Talmevel.Log.Application;

namespace Talmevel.Cloud.Common.Aws
{
    public class AwsComputeEnvironment : IComputeEnvironment
    {
        /// <summary>
        /// The instance metadata service (Settings.InstanceMetadataEndpoint), reachable only from inside an
        /// instance.
        /// </summary>
        static string InstanceMetadataRequestBaseUrl => Settings.Default.InstanceMetadataEndpoint + "/latest/meta-data";

        private InstanceMetadata instanceMetadata;

        public InstanceMetadata InstanceMetadata
        {
            get
            {
                // Only a full result is stored. The blank-ID branch below returns a new object
                // without caching it, so the next read asks the service again.
                if (this.instanceMetadata == null)
                {
                    string instanceID = this.GetInstanceID();
                    if (string.IsNullOrWhiteSpace(instanceID))
                    {
                        return new InstanceMetadata(ComputeEnvironmentType.Deployed, null, null, "AwsComputeEnvironment_deployed", "AwsComputeEnvironment_deployed");
                    }
                    AWSCredentials awsCredentials = new InstanceProfileAWSCredentials();
                    Dictionary<string, string> tags = AsyncHelper.RunSync(() => AwsHelpers.GetTagsFromInstanceAsync(awsCredentials, instanceID, new List<string>{ "Environment", "Role"}));
                    // A tag that the instance lacks is simply absent from the dictionary, so
                    // TryGetValue leaves environment or role null.
                    tags.TryGetValue("Environment", out string environment);
                    tags.TryGetValue("Role", out string role);
                    this.instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Aws, this.GetRegion(), instanceID, environment, role);
                }
                return this.instanceMetadata;
            }
        }

        private string GetRegion()
        {
            // An availability zone is the region name plus one trailing letter: us-east-1a becomes
            // us-east-1 once the last character is dropped.
            string region = GetMetadata("placement/availability-zone");
            return region.Substring(0, region.Length - 1);
        }

        private string GetInstanceID()
        {
            string instanceID = GetMetadata("instance-id");
            // An empty body from the metadata service falls back to the host name. A failed
            // request has already thrown by this point.
            if(string.IsNullOrEmpty(instanceID))
            {
                instanceID = System.Environment.MachineName;
            }
            return instanceID;
        }


        private static string GetMetadata(string extension)
        {
            return AwsComputeEnvironment.GetMetadataResponse(InstanceMetadataRequestBaseUrl + "/" + extension);
        }

        private static string GetMetadataResponse(string metadataRequestUrl)
        {
            string ret = string.Empty;

            try
            {
                using (StreamReader reader = new StreamReader(WebRequest.Create(metadataRequestUrl).GetResponse().GetResponseStream()))
                {
                    ret = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.AWS_InstanceMetdata_RetrievalError, metadataRequestUrl, ex);
                throw new Exception(string.Format(EventDefinition.AWS_InstanceMetdata_RetrievalError.Message, metadataRequestUrl), ex);
            }
            return ret;
        }
    }
}
