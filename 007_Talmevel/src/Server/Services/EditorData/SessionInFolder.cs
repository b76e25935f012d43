/*
 * Describes one session inside a folder: its display name plus the public IDs of the session and
 * its delivery.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services.EditorData
{
    [DataContract(Namespace = "http://services.talmevel.example")]
    public class SessionInFolder
    {
        [DataMember]
        public string Name;

        [DataMember]
        public Guid SessionPublicId;

        [DataMember]
        public Guid DeliveryPublicId;
    }
}
