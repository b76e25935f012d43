using Talmevel.LoggerLib;
using System;
using System.IO;
using System.Net;

namespace Talmevel.Shared.AWS
{
    /// <summary>
    /// bag for the instance metadata for AWS
    /// </summary>
    public class InstanceMetadata
    {
        private bool isEC2Instance;
        private string instanceId;
        private string region;

        private static InstanceMetadata inferred;
        private static string instanceMetadataHttpRoot => Cloud.Common.Settings.Default.InstanceMetadataEndpoint + "/latest/meta-data";
        private static readonly object inferredLock = new Object();

        /// <summary>
        /// Throws an exception if this instance is not an EC2 instance
        /// </summary>
        public void AssertIsEC2Instance()
        {
            if (!isEC2Instance)
            {
                throw new Exception("Is not an EC2 instance");
            }
        }

        /// <summary>
        /// Returns true if this object represents an EC2 instance metadata
        /// </summary>
        public bool IsEC2Instance
        {
            get
            {
                return isEC2Instance;
            }
        }

        /// <summary>
        /// Retrieves the instance ID for the object.  Throws an exception if this is not an EC2 instance
        /// </summary>
        public string InstanceId
        {
            get
            {
                AssertIsEC2Instance();
                return instanceId;
            }
        }

        /// <summary>
        /// Retrieves the region for the object.  Throws an exception if this is not an EC2 instance
        /// </summary>
        public string Region
        {
            get
            {
                AssertIsEC2Instance();
                return region;
            }
        }

        /// <summary>
        /// Creates an instance
        /// </summary>
        internal InstanceMetadata(bool isEC2Instance, String instanceId, String region)
        {
            // Only EC2 instances must carry an ID and region; a non-EC2 object holds nulls, which
            // the getters never hand out because they assert first.
            if (isEC2Instance)
            {
                ChkArg.IsNotNullOrEmpty(instanceId, "instanceId should be meaningful isEC2Instance");
                ChkArg.IsNotNullOrEmpty(region, "region should be meaningful isEC2Instance");
            }

            this.isEC2Instance = isEC2Instance;
            this.instanceId = instanceId;
            this.region = region;
        }

        internal static string GetRegion()
        {
            string region = GetMetadata("placement/availability-zone");
            // The region is the availability zone minus its trailing letter, e.g. "us-east-1a"
            // becomes "us-east-1". An empty zone string would make Substring throw, but the
            // factory only asks after an instance ID was returned.
            return region.Substring(0, region.Length - 1);
        }

        internal static string GetMetadata(string extension)
        {
            return GetMetadataResponse(String.Format("{0}/{1}",
                instanceMetadataHttpRoot,
                extension));
        }

        internal static string GetMetadataResponse(string metadataRequestUrl)
        {
            string metadata = String.Empty;

            try
            {
                // Request failures, timeouts and non-success responses all throw here and are
                // logged below instead of propagating.
                using (StreamReader reader = new StreamReader(WebRequest.Create(metadataRequestUrl).GetResponse().GetResponseStream()))
                {
                    metadata = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.AWS_InstanceMetdata_RetrievalError, metadataRequestUrl, e.Message);
            }

            // Stays empty when the request failed, which callers treat as "no metadata".
            return metadata;
        }

        /// <summary>
        /// Inferred instance.
        /// 
        /// Will be initialized according to isHosted and whether this is an EC2 instance
        /// </summary>
        public static InstanceMetadata Inferred
        {
            get
            {
                // Double-checked locking: the lookup makes network calls, so it runs at most once
                // while inferred is still null, and later reads skip the lock.
                if (inferred == null)
                {
                    lock (inferredLock)
                    {
                        if (inferred == null)
                        {
                            inferred = InferredInstanceMetadataFactory.InferFromAWSEndpoint(Shared.Settings.Default.IsTalmevelHosted);
                        }
                    }
                }

                return inferred;
            }

            set
            {
                // Setting null forces the next read to query the endpoint again.
                lock (inferredLock)
                {
                    inferred = value;
                }
            }
        }
    }
}
