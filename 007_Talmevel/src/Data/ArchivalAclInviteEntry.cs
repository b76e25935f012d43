using Talmevel.Data.Public.Models;
using System.Runtime.Serialization;
using System;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of an AclInviteEntry as of when it was backed-up
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "AclInviteEntry")]
    public class ArchivalAclInviteEntry
    {
        /// <summary>
        /// The email address that this ACL Invite is for
        /// </summary>
        [DataMember(Order = 1)]
        public string Email { get; set; }

        /// <summary>
        /// The ACL that this invite is associated with
        /// </summary>
        [DataMember(Order = 2)]
        public int AclID { get; set; }

        /// <summary>
        /// The PublicId that is used for this offering
        /// </summary>
        [DataMember(Order = 3)]
        public Guid PublicId { get; set; }

        /// <summary>
        /// A boolean noting whether or not an acl entry has been created for this email address
        /// in its full expanded form. This tells the system to not process the invite.
        /// </summary>
        [DataMember(Order = 4)]
        public bool UpconvertedToAclEntry { get; set; }
    }
}
