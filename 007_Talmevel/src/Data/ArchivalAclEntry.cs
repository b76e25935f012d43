using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Encapsulates a single entry in an Access Control List (ACL) that can be accessed externally as a data contract
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "AclEntry")]
    public class ArchivalAclEntry
    {
        /// <summary>
        /// Wire order is fixed by Order; the contract Name and Namespace differ from the class
        /// name, so renaming members or reordering would break peers expecting "AclEntry".
        /// </summary>
        [DataMember(Order = 1)]
        public int ID { get; set; }
        [DataMember(Order = 2)]
        public string userName { get; set; }
        [DataMember(Order = 3)]
        public AclRoleType roleType { get; set; }
        [DataMember(Order = 4)]
        public int aclID { get; set; }
        /// <summary>
        /// Set independently of userName; nothing in this class keeps the two in step.
        /// </summary>
        [DataMember(Order = 5)]
        public string loweredUserName { get; set; }
        [DataMember(Order = 6)]
        public Guid PublicId { get; set; }
    }
}
