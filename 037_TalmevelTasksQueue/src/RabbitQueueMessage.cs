using System.Runtime.CompilerServices;
using System.Text;

// Trickery to allow unit tests to access internals/privates
[assembly: InternalsVisibleTo("Talmevel.Media.Tests")]

namespace Talmevel.Tasks.Queue
{
	/// <summary>
	/// A received message that carries the delivery tag, delivery count and priority needed to
	/// acknowledge it, repost it or dead-letter it.
	/// </summary>
	internal class RabbitQueueMessage : QueueMessageBase
	{
		private RabbitQueue Queue { get; }
		private int DeliveryCount { get; }
		private Priority Priority { get; }
		private ulong DeliveryTag { get; }

		private RabbitQueueMessage(RabbitQueue queue, ulong deliveryTag, string messageBody, 
			int deliveryCount, Priority priority) : base(messageBody)
		{
			this.Queue = queue;
			this.DeliveryCount = deliveryCount;
			this.Priority = priority;
			this.DeliveryTag = deliveryTag;
		}

		public static RabbitQueueMessage CreateFromReceived(RabbitQueue queue, ulong deliveryTag, byte[] messageBody)
		{
			// The wrapper count is raised on receive, so the first delivery reports a count of 1.
			RetryingMessageBody msg;
			try
			{
				msg = RetryingMessageBody.Deserialize(Encoding.UTF8.GetString(messageBody));
				msg.DeliveryCount++;
			}
			catch
			{
				// A body that cannot be read is settled without requeue so the channel is not held.
				queue.channel.BasicNack(deliveryTag, false, false);
				throw;
			}

			return new RabbitQueueMessage(queue, deliveryTag, msg.GetBody(), msg.DeliveryCount, Talmevel.Tasks.Queue.Priority.FromPriorityIndex(msg.PriorityIndex));
		}

		protected override void HandleAcknowledge()
		{
			if (this.Queue != null)
			{
				this.Queue.channel.BasicAck(DeliveryTag, multiple: false);
			}
		}

		protected override void HandleHeartbeat()
		{
			// Not needed for RabbitMQ 
		}

		protected override void HandleReject()
		{
			try
			{
				// The original is acknowledged before Reject reposts a copy; if the repost fails,
				// that copy is lost instead of being redelivered.
				this.Queue.channel.BasicAck(DeliveryTag, multiple: false);
			}
			finally
			{
				// In all cases, defer to the queue Reject method for proper error handling. It may decide to requeue or push to a dead-letter queue.
				Queue.Reject(DeliveryCount, this.Priority, this.MessageBody);
			}
		}

		/// <summary>
		/// Acknowledge, then publish to the dead-letter queue; the finally still dead-letters the
		/// body when the acknowledgement throws.
		/// </summary>
		protected override void HandleSendToDeadLetterQueue()
		{
			try
			{
				// RabbitMQ can't "dead letter" a message, so we manually tell the queue to send it to the DLQ directly.
				this.Acknowledge();
			}
			finally
			{
				// MessageBody will be null if the message could not be parsed
				if (this.MessageBody != null)
				{
					this.Queue.SendDeadLetter(this.MessageBody);
				}
			}
		}
	}
}
