using Talmevel.LoggerLib;
using System;

namespace Talmevel.Shared.AWS
{
    /// <summary>
    /// Factory for the instance metadata for AWS
    /// </summary>
    public static class InferredInstanceMetadataFactory
    {
        /// <summary>
        /// Infer InstanceMetadata for AWS
        /// </summary>
        public static InstanceMetadata InferFromAWSEndpoint(bool isTalmevelHosted)
        {
            InstanceMetadata instanceMetadata = null;
            
            if (isTalmevelHosted)
            {
                // GetMetadata returns an empty string on any request failure, so an empty ID marks
                // a machine that is not on EC2 or cannot reach the metadata endpoint.
                string instanceId = InstanceMetadata.GetMetadata("instance-id");
                if (!String.IsNullOrEmpty(instanceId))
                {
                    // The region is fetched only after an instance ID was found, so a non-EC2 host
                    // makes only one metadata request.
                    string region = InstanceMetadata.GetRegion();
                    instanceMetadata = new InstanceMetadata(true, instanceId, region);
                }
            }
            
            // Every failure path ends here, so callers always get an object and never null.
            if (instanceMetadata == null)
            {
                instanceMetadata = new InstanceMetadata(false, null, null);
            }

            return instanceMetadata;
        }

        /// <summary>
        /// Note that this should be used for *only* testing
        /// </summary>
        public static InstanceMetadata CreateTestInstanceMetadata(bool isEC2Instance, string instanceId, string region)
        {
            return new InstanceMetadata(isEC2Instance, instanceId, region);
        }
    }
}
