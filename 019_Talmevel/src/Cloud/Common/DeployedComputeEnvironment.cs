/*
 * Describes a machine outside the cloud using only local settings: the configured fallback region
 * and environment, the host name as instance ID, and a fixed role. The result is built once on
 * first read and cached.
 */
using System;

namespace Talmevel.Cloud.Common
{
    public class DeployedComputeEnvironment : IComputeEnvironment
    {
        private InstanceMetadata instanceMetadata;

        public InstanceMetadata InstanceMetadata
        {
            get
            {
                if (this.instanceMetadata == null)
                {
                    this.instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Deployed, Settings.Default.FallbackAmazonRegionEndpoint, Environment.MachineName, Settings.Default.FallbackTalmevelEnvironment, "deployed");
                }
                return this.instanceMetadata;
            }
        }
    }
}
