using System;
using Talmevel.Data.Public.Models;
using Talmevel.Data.Core.Models;
using SecurableType = Talmevel.Data.Core.Models.SecurableType;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of a Role as of when it was backed-up
    /// </summary>
    [DataContract]
    public class ArchivalRole
    {
        /// <summary>
        /// Public Id of role
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// Name of role
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description of role
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Indicates where this role should be show in a drop down of roles
        /// </summary>
        [DataMember]
        public bool HideFromShareDropDown { get; set; }

        /// <summary>
        /// Capabilities of the role
        /// </summary>
        [DataMember]
        public AccessControlCapability[] Capabilities { get; set; }

        /// <summary>
        /// SecurableTypes that this role applies to
        /// </summary>
        [DataMember]
        public SecurableType[] ApplicableTypes { get; set; }

        /// <summary>
        /// Date that this role was created
        /// </summary>
        [DataMember]
        public DateTime? CreateDate { get; set; }
    }
}
