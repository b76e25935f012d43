/*
 * Wraps a task of type T with a fresh identifier and creation time, all marked as data members for
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Common;

namespace Talmevel.Tasks.Queue
{
    [DataContract]
    public class TaskMessage<T>
    {
        public TaskMessage(T task)
        {
            Id = TalmevelGuid.NewGuid();
            // Stored as UTC, independent of the local time zone.
            CreatedTime = DateTime.UtcNow;
            Task = task;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public DateTime CreatedTime { get; set; }

        [DataMember]
        public T Task { get; set; }
    }
}
