#pragma warning disable 1591 // warnings for missing doc comments.

namespace Talmevel.Cloud.Common
{
    /// <summary>
    /// Shows where InstanceMetadata came from: configured settings or the AWS metadata service.
    /// </summary>
    public enum ComputeEnvironmentType
    {
        /// <summary>
        /// Also used when the AWS environment reports no instance ID.
        /// </summary>
        Deployed,
        Aws,
    }

    /// <summary>
    /// An abstraction for retrieving instance specific metadata for compute environments.
    /// </summary>
    public interface IComputeEnvironment
    {
        /// <summary>
        /// Gets InstanceMetadata cache object for this IComputeEnvironment instance.
        /// </summary>
        InstanceMetadata InstanceMetadata { get; }
    }
}
