namespace Talmevel.Shared {
    /// <summary>
    /// Deployed is 0, so an unset value reads as Deployed.
    /// </summary>
    public enum ComputeEnvironmentType {
        /// <summary>
        /// Deployed compute enviromnet type
        /// </summary>
        Deployed = 0,
        /// <summary>
        /// Compute environment type for AWS
        /// </summary>
        Aws = 1,
    };
}
