namespace Talmevel.Cloud.Common
{
    /// <summary>
    /// A container class for the metadata we currently keep track of.
    /// Populating them in all cases is up to the compute environment that creates it.
    /// </summary>
    public class InstanceMetadata
    {
        /// <summary>
        /// Immutable except for Region, which code in this assembly can still change.
        /// </summary>
        public ComputeEnvironmentType ComputeEnvironmentType { get; }
        public string Region { get; protected internal set; }
        public string InstanceID { get; }
        public string Environment { get; }
        public string Role { get; }

        public InstanceMetadata(ComputeEnvironmentType computeEnvironmentType, string region, string instanceID, string environment, string role)
        {
            this.ComputeEnvironmentType = computeEnvironmentType;
            // Blank or whitespace regions are stored as null so callers test a single empty value.
            this.Region = string.IsNullOrWhiteSpace(region) ? null : region;
            this.InstanceID = instanceID;
            this.Environment = environment;
            this.Role = role;

        }
    }
}
