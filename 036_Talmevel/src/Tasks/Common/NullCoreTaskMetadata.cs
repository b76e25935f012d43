/*
 * Serializable backend task metadata holding just a task ID and a priority, both plain ints
 * defaulting to zero.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    [Serializable]
    public class NullCoreTaskMetadata : BackendTaskMetadata
    {
        [DataMember]
        public int TaskId { get; set; }
        [DataMember]
        public int Priority { get; set; }
    }
}
