/*
 * Holds a log entry's four string fields, each serialized through the data contract attributes.
 */
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// A field added later is serialized only if it is also marked DataMember.
    /// </summary>
    [DataContract]
    public class LogEntryParameters
    {
        [DataMember]
        public string Action;

        [DataMember]
        public string Argument;

        [DataMember]
        public string Machine;
        
        [DataMember]
        public string UserId;
    }
}
