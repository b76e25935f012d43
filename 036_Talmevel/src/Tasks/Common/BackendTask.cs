using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Represents a backend task in the system, containing the task
    /// and the metadata associated with it.
    /// </summary>
    [Serializable]
    public class BackendTask
    {
        /// <summary>
        /// The ID of the affiliation that this task belongs to
        /// </summary>
        [DataMember]
        public int AffiliationId { get; set; }

        /// <summary>
        /// The ID of the task that should be serialized
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// TaskLock of the task that should be serialized
        /// </summary>
        [DataMember]
        public Guid TaskLock { get; set; }

        /// <summary>
        /// The corresponding task type of the task being backed up.
        /// Have to cache a copy to avoid a join operation to
        /// get the TaskTypeId
        /// </summary>
        [DataMember]
        public Guid TaskTypeId { get; set; }

        /// <summary>
        /// Find the corresponding TaskType object represented by this manifest
        /// </summary>
        /// <returns></returns>
        [IgnoreDataMember] // Necessary for serialization
        public TaskType TaskType
        {
            // Only TaskTypeId is serialized; this property is rebuilt from it on every read, so it
            // always follows the current TaskTypeId.
            get
            {
                return TaskType.ParseId(this.TaskTypeId);
            }
        }

        public override String ToString()
        {
            // AffiliationId and TaskLock are left out; a task with Id 42 prints as "[TaskId: 42,
            // TaskTypeId: " followed by the Guid and "]".
            return string.Format("[TaskId: {0}, TaskTypeId: {1}]", this.Id, this.TaskTypeId);
        }
    }
}
