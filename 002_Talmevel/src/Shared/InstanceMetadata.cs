/*
 * Holds a get-only record of environment type, region and instance ID. Region and ID may be null,
 * since the Deployed fallbacks pass null.
 */
namespace Talmevel.Shared
{
	public class InstanceMetadata
	{
		public ComputeEnvironmentType ComputeEnvironmentType { get; }
		public string Region { get; }
		public string InstanceID { get; }
		public InstanceMetadata(ComputeEnvironmentType computeEnvironmentType, string region, string instanceID)
		{
			ComputeEnvironmentType = computeEnvironmentType;
			Region = region;
			InstanceID = instanceID;
		}
	}
}
