using System;
using System.Runtime.Serialization;
using Talmevel.Common;

namespace Talmevel.Tasks.Common
{
	/// <summary>
	/// Class that represents backend task messages that will be
	/// placed on the message queue
	/// </summary>
	[DataContract]
	public class BackendTaskMessage
	{
		/// <summary>
		/// Private no-args constructor used during de-serialization
		/// </summary>
		private BackendTaskMessage()
		{
		}

		/// <summary>
		/// BackendTaskMessage constructor
		/// </summary>
		/// <param name="affiliationId">The affiliation it is being occurring for</param>
		/// <param name="taskId">The task id</param>
		/// <param name="taskType">The task type</param>
		public BackendTaskMessage(int affiliationId, int taskId, TaskType taskType)
		{
			AffiliationId = affiliationId;
			TaskId = taskId;
			// Only the type's Guid is stored, so the serialized message carries an id rather than
			// the type object. A null taskType throws here.
			TaskTypeId = taskType.TaskTypeId;
		}

		#region Properties

		/// <summary>
		/// The TaskId of the task that should be run
		/// </summary>
		[DataMember]
		public int TaskId;

		/// <summary>
		/// The id of the affiliation this task should be run for
		/// </summary>
		[DataMember]
		public int AffiliationId;

		/// <summary>
		/// The SerializableTaskType for who's implementation is to handle
		/// the task.
		/// </summary>
		[DataMember]
		private Guid TaskTypeId;
		
		/// <summary>
		/// Accessor property for the task type
		/// </summary>
		public TaskType TaskType
		{
			get
			{
				TaskType taskType;
				// The result of TryParseId is ignored. For an id that matches no known type, the
				// getter returns whatever TryParseId leaves in the out value.
				TaskType.TryParseId(TaskTypeId, out taskType);
				return taskType;
			}
		}

		#endregion

		/// <inheritdoc />
		public override string ToString()
		{
			// Falls back to the raw Guid so a message with an unrecognised type id still prints
			// something identifiable.
			string taskTypeString = TaskType != null ? TaskType.Name : TaskTypeId.ToString();
			return string.Format("[TaskId: {0}, TaskType:{1}]", TaskId, taskTypeString);
		}
	}
}
