using System;
using System.Runtime.InteropServices;

using Talmevel.Tasks.Common;
using Talmevel.Settings;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Tasks.Queue
{
	[FromAppConfig("Talmevel.Shared.Queue.Properties.Settings")]
	public class Settings : SettingsProvider<Settings>
	{
		/// <summary>
		/// Initializes a new instance of the Settings class.
		/// </summary>
		public Settings()
		{
			// On non-Windows hosts the default broker is reached through the container host name.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				this.QueueFqdn = "localhost:5672";
			}
			else
			{
				this.QueueFqdn = "host.docker.internal:5672";
			}
		}

		/// <summary>
		/// This initializer runs before the constructor, which always replaces it.
		/// </summary>
		public string QueueFqdn { get; set; } = "localhost:5672";

		public string QueueNamespace { get; set; } = string.Empty;

		public string QueueUsername { get; set; } = "talmevel";

		/// <summary>
		/// The size of each sub-batch in SendBatchAsync; each sub-batch is retried and reported as
		/// one unit.
		/// </summary>
		public int MaxQueueBatch { get; set; } = 10;

		public string QueuePassword { get; set; } = "YOUR_QUEUE_PASSWORD";

		public QueueProvider QueueProvider { get; set; } = QueueProvider.RabbitMQ;

		// Use a "." suffix to override all other defaults
		public string QueuePrefix { get; set; } = "queue2";

		public TimeSpan QueuePollTimeout { get; set; } = TimeSpan.FromSeconds(15.0);

		public TimeSpan QueueMessageHeartbeatInterval { get; set; } = TimeSpan.FromSeconds(20);
		public string[] DisableRolesInSqs { get; set; } = new[] { BackendRole.Null.RoleName };
		public TimeSpan QueueProcessingTimeout { get; set; } = TimeSpan.FromDays(1);

		/// <summary>
		/// Once we request termination for a message we will continue to run the previously held lease for a task 
		/// if task is does not stop within this duration we will abandon the task
		/// </summary>
		public TimeSpan QueueProcessingTimeoutWaitForTermination { get; set; } = TimeSpan.FromMinutes(15);

		public bool RabbitMQUseSSL { get; set; } = false;
		/// <summary>
		/// Used as the delivery-count limit at which a rejected message goes to the dead-letter
		/// queue instead of being reposted.
		/// </summary>
		public int MaxSendCount { get; set; } = 10;
		public int MaxConcurrentRequests { get; set; } = 10;
		public int RequestRetryCount { get; set; } = 3;
		public TimeSpan RequestRetryInitialWait { get; set; } = TimeSpan.FromSeconds(1.0);
		public int MaxRejectCountForNonSQS { get; set; } = 3;

		/// <summary>
		/// The SQS service address the queue URLs are built on ({0}: the region's system name).
		/// </summary>
		public string SqsServiceUrl { get; set; } = "https://sqs.{0}.amazonaws.com";
	}
}
