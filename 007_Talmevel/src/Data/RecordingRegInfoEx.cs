using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Extended information needed to record to a session
    /// </summary>
    [DataContract(Name = "RecordingRegInfoEx")]
    public class RecordingRegInfoEx
    {
        /// <summary>
        /// Session
        /// </summary>
        [DataMember(Name = "session")]
        public SimpleSession session { get; set; }

        /// <summary>
        /// Streams to record to
        /// </summary>
        [DataMember(Name = "streams")]
        public List<SimpleStream> streams { get; set; }

        /// <summary>
        /// How often to send heartbeats to the remote recorder
        /// </summary>
        [DataMember(Name = "heartbeatIntervalSecs")]
        public int heartbeatIntervalSecs { get; set; }

        /// <summary>
        /// Collection for extended info that can be used by the remote recorders
        /// </summary>
        [DataMember(Name = "extendedInfo")]
        public String extendedInfo { get; set; }

        /// <summary>
        /// Offset, in seconds, to add to the start of the recording
        /// </summary>
        [DataMember(Name = "timeOffset")]
        public double timeOffset { get; set; }

    }
}
