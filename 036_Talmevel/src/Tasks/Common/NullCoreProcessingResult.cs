/*
 * Serializable backend task result whose only data is a priority number, defaulting to zero.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    [Serializable]
    public class NullCoreProcessingResult : BackendTaskProcessingResult
    {
        [DataMember]
        public int Priority { get; set; }
    }
}
