#pragma warning disable 1591 // warnings for missing doc comments.

using System;

using Talmevel.Common;
using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    /// <summary>
    /// Supports instances of Talmevel deployed on non-AWS servers.
    /// </summary>
    public class DeployedComputeEnvironment : IComputeEnvironment
    {
        private InstanceMetadata instanceMetadata;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeployedComputeEnvironment"/> class.
        /// </summary>
        public DeployedComputeEnvironment()
        {
        }

        /// <summary>
        /// Built once from settings and then cached. This never performs any network I/O.
        /// </summary>
        public InstanceMetadata InstanceMetadata
        {
            get
            {
                if (this.instanceMetadata == null)
                {
                    // The region comes from the fallback setting and the instance ID from the host
                    // name.
                    this.instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Deployed, Talmevel.Settings.SettingsProvider<Talmevel.Cloud.Common.Settings>.Default.FallbackAmazonRegionEndpoint, Environment.MachineName);
                }

                return this.instanceMetadata;
            }
        }
    }
}
