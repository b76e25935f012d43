using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// A package that combines the config and configuration metadata for a remote recorder
    /// </summary>
    [DataContract(Name = "RemoteRecorderConfigEx")]
    public class RemoteRecorderConfigEx
    {
        /// <summary>
        /// The remote recorder config to update
        /// </summary>
        [DataMember(Name="Config")]
        public RemoteRecorderConfig Config { get; set; }

        /// <summary>
        /// Extended Data for the RemoteRecorderConfig
        /// </summary>
        [DataMember(Name="ExtendedData")]
        public Dictionary<string, string> ExtendedData { get; set; }
    }
}
