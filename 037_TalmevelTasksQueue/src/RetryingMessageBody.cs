using System;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Talmevel.Tasks.Queue
{
	/// <summary>
	/// This class is used to tunnel additional data across the queue.
	/// Creating this so we don't break the message format for SQS
	///
	/// Do not rename properties or change order since it will break corresponding SQS functionality
	/// </summary>
	[Serializable]
	internal class RetryingMessageBody
	{
		/// <summary>
		/// The body travels as base64, so any JSON inside it stays intact as one string field of
		/// this wrapper.
		/// </summary>
		[DataMember] public int DeliveryCount { get; set; }

		[DataMember] public string Base64Body { get; set; }

		[DataMember] public int PriorityIndex { get; set; }

		public string GetBody()
		{
			// A missing or blank body decodes to an empty string instead of throwing.
			if (string.IsNullOrWhiteSpace(Base64Body))
			{
				return string.Empty;
			}

			byte[] data = Convert.FromBase64String(Base64Body);
			return Encoding.UTF8.GetString(data);
		}

		public Priority GetPriority()
		{
			return Priority.FromPriorityIndex(PriorityIndex);
		}

		[Obsolete("Do not use. Exists for deserialization purposes only", true)]
		public RetryingMessageBody()
		{
		}

		private RetryingMessageBody(int deliveryCount, Priority priority, string base64Body)
		{
			Base64Body = base64Body;
			PriorityIndex = priority.Index;
			DeliveryCount = deliveryCount;
		}

		public static RetryingMessageBody Create(int deliveryCount, Priority priority, string messageBody)
		{
			// convert the message body to base64 to preserve it's JSON markup upon after serialization
			var base64Body = Convert.ToBase64String(Encoding.UTF8.GetBytes(messageBody));
			return new RetryingMessageBody(deliveryCount, priority, base64Body);
		}

		public string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}

		public static RetryingMessageBody Deserialize(string json)
		{
			return JsonConvert.DeserializeObject<RetryingMessageBody>(json);
		}
	}
}
