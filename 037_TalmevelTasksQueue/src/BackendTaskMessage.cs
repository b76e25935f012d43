using Newtonsoft.Json;
using Talmevel.Tasks.Common;
using System;
using System.Runtime.Serialization;
namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// A task message sent from the frontend.
    /// Contains the taskId parsed from NPID and user's AffiliationId.
    /// We need user's AffiliationId because OpenPipeline does not query Database
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Tasks.Common")]
    public class BackendTaskMessage
    {
        /// <summary>
        /// AffiliationId, TaskId and the private TaskTypeId are the data-contract fields.
        /// TaskTypeId is serialized even though it is private.
        /// </summary>
        [DataMember]
        public int AffiliationId;
        [DataMember]
        public int TaskId;
        [DataMember]
        private Guid TaskTypeId;

        /// <summary>
        /// This is a hack that we need to construct a BackendTaskMessage
        /// via JSON deserializeation. Due to the introduction of a property
        /// that lacked a public setter, we needed a empty, public constructor
        /// for deserialization. Please do NOT use.
        /// </summary>
        [Obsolete("Do not use, exists only for deserialization purposes", error: true)]
        public BackendTaskMessage()
        {
        }

        /// <summary>
        /// The task type is stored only as its Guid. The TaskType property rebuilds it on each
        /// read.
        /// </summary>
        public BackendTaskMessage(int affiliationId, int taskId, TaskType taskType)
        {
            AffiliationId = affiliationId;
            TaskId = taskId;

            TaskTypeId = taskType.TaskTypeId;
        }

        /// <summary>
        /// This is temporary accesser to TaskType, which will be only used for the migration purpose
        /// It allows us to access to TaskTypeId, which has type Guid, from TaskType itself
        /// </summary>
        public TaskType TaskType
        {
            get
            {
                // The result of TryParseId is ignored, so this returns whatever it leaves in the
                // out value when the Guid is not recognized.
                TaskType.TryParseId(TaskTypeId, out TaskType parsedCategory);
                return parsedCategory;
            }
        }

        #region Json
        public string SerializeToJson()
        {
            // Serialize a BackendTaskMessage to a Json string
            return JsonConvert.SerializeObject(this);
        }

        public static BackendTaskMessage DeserializeFromJson(string json)
        {
            // Deserialize a BackendTaskMessage from a Json string
            return JsonConvert.DeserializeObject<BackendTaskMessage>(json);
        }

        public override string ToString()
        {
            // If the type cannot be resolved, the raw Guid is shown instead, so ToString never
            // throws on an unknown type id.
            string taskTypeStr = TaskType != null ? TaskType.Name : TaskTypeId.ToString();
            return $"[TaskId: {TaskId}, TaskType:{taskTypeStr}]";
        }
        #endregion
    }
}
