#pragma warning disable 1591 // warnings for missing doc comments.

using Talmevel.Common;

namespace Talmevel.Shared
{
    /// <summary>
    /// Describes the instance running the application.
    /// </summary>
    public class InstanceMetadata
    {
        public ComputeEnvironmentType ComputeEnvironmentType { get; }

        /// <summary>
        /// Gets current RegionEndpoint.
        /// </summary>
        public string Region
        {
            get;

            // Only derived classes or this assembly can change the region after construction.
            protected internal set;
        }

        /// <summary>
        /// Gets the InstanceID of the instance running the application.
        /// </summary>
        public string InstanceID { get; }

        /// <summary>
        /// A region that is empty or only whitespace is stored as null, so callers need to check
        /// for null only.
        /// </summary>
        public InstanceMetadata(ComputeEnvironmentType computeEnvironmentType, string region, string instanceID)
        {
            this.ComputeEnvironmentType = computeEnvironmentType;

            // do not allow the region to be empty.
            this.Region = string.IsNullOrWhiteSpace(region) ? null : region;

            this.InstanceID = instanceID;
        }
    }
}
