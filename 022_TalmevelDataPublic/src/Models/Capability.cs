using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Public model for returning a single capability
    /// </summary>
    [DataContract]
    public class Capability
    {
        /// <summary>
        /// Gets or sets the AccessControlCapability for this Capability
        /// </summary>
        [DataMember]
        public AccessControlCapability AccessControlCapability { get; set; }

        /// <summary>
        /// Gets or sets the AccessControlCapabilityGroup for this Capability
        /// </summary>
        [DataMember]
        public AccessControlCapabilityGroup AccessControlCapabilityGroup { get; set; }

        /// <summary>
        /// Gets or sets whether this Capability should be hidden from the GUI
        /// </summary>
        [DataMember]
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets whether this Capability is experimental or in development
        /// still.  Should not be used in production.
        /// </summary>
        [DataMember]
        public bool Experimental { get; set; }
    }
}
