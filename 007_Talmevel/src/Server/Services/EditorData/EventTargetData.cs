/*
 * Identifies the target of an event by an optional public ID and stream ID plus a target type;
 * either ID may be null.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Server.Services.EditorData
{
    [DataContract(Namespace = "http://services.talmevel.example")]
    public class EventTargetData
    {
        [DataMember]
        public Guid? PublicId { get; set; }

        [DataMember]
        public Guid? StreamId { get; set; }

        [DataMember]
        public EventTargetType Type { get; set; }
    }
}
