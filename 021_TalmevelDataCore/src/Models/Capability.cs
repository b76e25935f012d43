/*
 * Bundles an access-control capability with its group and two flags, hidden and experimental, into
 * a serializable value whose properties are fixed once it is constructed.
 */
using Talmevel.Data.Public.Models;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The capability that contains the capability group and various properties of the capability with the given id
    /// </summary>
    [DataContract]
    public class Capability
    {
        [DataMember]
        public AccessControlCapability AccessControlCapability { get; private set; }
        [DataMember]
        public AccessControlCapabilityGroup AccessControlCapabilityGroup { get; private set; }
        [DataMember]
        public bool Hidden { get; private set; }
        [DataMember]
        public bool Experimental { get; private set; }

        /// <summary>
        /// Every property has a private setter, so outside deserialization this constructor is the
        /// only place the four values are assigned. It copies the arguments as given, without
        /// validation.
        /// </summary>
        public Capability(AccessControlCapability accessControlCapability,
                           AccessControlCapabilityGroup accessControlCapabilityGroup,
                           bool hidden,
                           bool experimental)
        {
            AccessControlCapability = accessControlCapability;
            AccessControlCapabilityGroup = accessControlCapabilityGroup;
            Hidden = hidden;
            Experimental = experimental;
        }
    }
}
