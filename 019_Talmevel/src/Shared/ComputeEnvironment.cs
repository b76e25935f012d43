#pragma warning disable 1591 // warnings for missing doc comments.

using System;

using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    /// <summary>
    /// A light abstraction to retrieve instance specific Amazon Web Service metadata for Talmevel instances deployed on EC2.
    /// </summary>
    public static class ComputeEnvironment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AwsComputeEnvironment"/> class.
        /// </summary>
        private static Lazy<IComputeEnvironment> AwsComputeEnvironment = new Lazy<IComputeEnvironment>(() =>
        {
            // Lazy defaults to thread-safe creation, so only one environment object is ever built.
            return new AwsComputeEnvironment();
        });

        /// <summary>
        /// Initializes a new instance of the <see cref="DeployedComputeEnvironment"/> class.
        /// </summary>
        private static Lazy<IComputeEnvironment> DeployedComputeEnvironment = new Lazy<IComputeEnvironment>(() =>
        {
            return new DeployedComputeEnvironment();
        });

        /// <summary>
        /// Gets InstanceMetadata singleton.
        /// mostly <a href="http://169.254.169.254/latest/meta-data">EC2</a>
        /// </summary>
        public static InstanceMetadata InstanceMetadata
        {
            get
            {
                InstanceMetadata instanceMetadata = null;

                // A metadata value set by tests overrides every other source, including hosted
                // detection.
                if (ComputeEnvironment.TestInstanceMetadata != null)
                {
                    instanceMetadata = ComputeEnvironment.TestInstanceMetadata;
                }
                else if (Talmevel.Settings.SettingsProvider<Talmevel.Cloud.Common.Settings>.Default.IsTalmevelHosted)
                {
                    try
                    {
                        // The AWS environment may throw while querying the metadata service. That
                        // throw is handled just below.
                        instanceMetadata = ComputeEnvironment.AwsComputeEnvironment.Value.InstanceMetadata;
                    }
                    catch (Exception e)
                    {
                        // The fallback reads only settings and the host name, so it does not
                        // repeat the failing network call.
                        instanceMetadata = ComputeEnvironment.DeployedComputeEnvironment.Value.InstanceMetadata;

                        // If this code does not catch and handle this exception, then the host environment initialization
                        // chain of events cannot complete, which puts the entire tier in practical inaccessability.
                        // We have this fail-safe here because it is better to run with a limited functionality (deployed settings, maybe no diagnostic logs)
                        // than to have an entire tier down. We raise an event here to make our fail-safe visible.

                        ApplicationLogger.LogSafe(EventDefinition.ComputeEnvironment_CloudComputeEnvironment_Unavailable, instanceMetadata.InstanceID, e);
                    }
                }
                else
                {
                    // Self-hosted installs never contact the metadata service.
                    instanceMetadata = ComputeEnvironment.DeployedComputeEnvironment.Value.InstanceMetadata;
                }

                return instanceMetadata;
            }
        }

        /// <summary>
        /// Static and process-wide. Set it back to null to restore normal detection.
        /// </summary>
        public static InstanceMetadata TestInstanceMetadata { get; set; }
    }
}
