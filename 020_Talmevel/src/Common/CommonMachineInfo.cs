using System;
using System.Runtime.Serialization;

namespace Talmevel.Common
{
    /// <summary>
    /// The machine (and its user) that reports to a server, e.g. as the holder of a task.
    /// </summary>
    [DataContract]
    public class CommonMachineInfo
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string IP { get; set; }

        [DataMember]
        public string Architecture { get; set; }

        [DataMember]
        public DateTime LoginDate { get; set; }

        [DataMember]
        public string User { get; set; }
    }
}
