/*
 * Supplies fixed InstanceMetadata for non-cloud hosts: the Deployed type, no region, and the
 * machine name as the instance ID, built on first read and reused.
 */
using System;

namespace Talmevel.Shared
{
	public class DeployedComputeEnvironment : IComputeEnvironment
	{
		private InstanceMetadata instanceMetadata;
		public InstanceMetadata InstanceMetadata
		{
			get
			{
				if(instanceMetadata == null)
				{
					instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Deployed, null, System.Environment.MachineName);
				}

				return instanceMetadata;
			}
		}
	}
}
