using System;
using Talmevel.Data.Public.Models;
using Talmevel.Data.Core.Models;
using PrincipalType = Talmevel.Data.Core.Models.PrincipalType;
using SecurableType = Talmevel.Data.Core.Models.SecurableType;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of an AclEntry
    /// </summary>
    [DataContract]
    public class ArchivalAccessControlPolicy
    {
        /// <summary>
        /// Principal that this policy applies to
        /// </summary>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Principal type this policy applies to
        /// </summary>
        [DataMember]
        public PrincipalType PrincipalType { get; set; }

        /// <summary>
        /// ID of Securable
        /// </summary>
        [DataMember]
        public Guid SecurableId { get; set; }

        /// <summary>
        /// Securable type
        /// </summary>
        [DataMember]
        public SecurableType SecurableType { get; set; }

        /// <summary>
        /// ID of role
        /// </summary>
        [DataMember]
        public Guid? RoleId { get; set; }

        /// <summary>
        /// System default role type
        /// </summary>
        [DataMember]
        public SystemDefaultRolePackage? RoleSystemDefaultId { get; set; }

        /// <summary>
        /// Date this policy was created
        /// </summary>
        [DataMember]
        public DateTime? CreateDate { get; set; }
    }
}
