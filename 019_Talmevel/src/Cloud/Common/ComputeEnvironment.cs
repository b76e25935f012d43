using System;

using Talmevel.Log.Application;

namespace Talmevel.Cloud.Common.ComputeEnvironment
{
    /// <summary>
    /// Static class that provides access to resources describing the compute
    /// environment in which the current code is executing.  Note that this is
    /// a singleton object with no tenant information.  A new compute environment
    /// abstraction may be required for environments that do not fit this model.
    /// Callers read it as ComputeEnvironment.InstanceMetadata.Region (or import this namespace and read InstanceMetadata.Region).
    /// </summary>
    public static class InstanceMetadata
    {
        /// <summary>
        /// Settable only for ease of testing.
        /// </summary>
        public static Common.InstanceMetadata TestInstanceMetadata { get; set; }

        public static ComputeEnvironmentType ComputeEnvironmentType => Current.ComputeEnvironmentType;
        public static string Region => Current.Region;
        public static string InstanceID => Current.InstanceID;
        public static string Environment => Current.Environment;
        public static string Role => Current.Role;

        /// <summary>
        /// Built only on first use, so off-cloud code that never reads instance metadata never
        /// contacts the instance metadata endpoint.
        /// </summary>
        private static Lazy<IComputeEnvironment> AwsComputeEnvironment = new Lazy<IComputeEnvironment>(() =>
        {
            return new Aws.AwsComputeEnvironment();
        });

        private static Lazy<IComputeEnvironment> DeployedComputeEnvironment = new Lazy<IComputeEnvironment>(() =>
        {
            return new DeployedComputeEnvironment();
        });

        /// <summary>
        /// Get the instance metadata for the current machine.
        /// </summary>
        public static Common.InstanceMetadata Current
        {
            get
            {
                Common.InstanceMetadata ret = null;
                // A test override wins over every real environment, including hosted machines.
                if (TestInstanceMetadata != null)
                {
                    ret = TestInstanceMetadata;
                }
                else if (Settings.Default.IsTalmevelHosted)
                {
                    try
                    {
                        // Any failure reaching the cloud metadata falls back to deployed values
                        // rather than failing the caller.
                        ret = AwsComputeEnvironment.Value.InstanceMetadata;
                    }
                    catch (Exception ex)
                    {
                        ret = DeployedComputeEnvironment.Value.InstanceMetadata;
                        // Logging happens after the fallback so the log carries the fallback
                        // instance id, which is the machine name.
                        ApplicationLogger.LogSafe(EventDefinition.ComputeEnvironment_CloudComputeEnvironment_Unavailable, ret.InstanceID, ex);
                    }
                }
                else
                {
                    ret = DeployedComputeEnvironment.Value.InstanceMetadata;
                }
                return ret;
            }
        }
    }
}
