using System;

namespace Talmevel.Recorder.Upload
{
	/// <summary>
	/// Specifies a method's configuration of the Polly ExecutionPolicies.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class PolicyConfigurationAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets the maximum count of concurrent requests being processed.
		/// </summary>
		public int MaxConcurrentRequests { get; set; }

		/// <summary>
		/// Gets or sets the maximum timeout duration, in seconds, to wait for a single request to complete.
		/// </summary>
		public int RequestNetworkTimeoutInSeconds { get; set; }
	}
}
