using System;
using System.Linq;

using Talmevel.Data;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Describes a set of access control entries for a given securable object
    /// </summary>
    public class AccessControlPolicy
    {
        public IPrincipal Principal { get; private set; }
        public IRole Role { get; private set; }
        public ISecurable Securable { get; private set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public AccessControlPolicyExtendedProperties ExtendedProperties { get; set; }

        /// <summary>
        /// Constructs an AccessControlPolicy with the specified arguments
        /// </summary>
        /// <param name="principal">The principal in the access control policy</param>
        /// <param name="role">The security role of the policy</param>
        /// <param name="securable">The securable object to which the principal will have the policy's security role</param>
        public AccessControlPolicy(
            IPrincipal principal,
            IRole role,
            ISecurable securable)
        {
            // Set the properties that are always required
            this.Principal = principal;
            // Principal, Role and Securable are set only here, so they cannot be changed after
            // construction.
            this.Role = role;
            this.Securable = securable;

            // Initialize values
            this.ExtendedProperties = new AccessControlPolicyExtendedProperties();
        }

        /// <summary>
        /// Provides additional commonly used auxiliary properties that contribute
        /// to description of an access control policy
        /// </summary>
        public class AccessControlPolicyExtendedProperties
        {
            /// <summary>
            /// Whether or not the policy is inherited through a highest-level target or folder
            /// </summary>
            public bool IsInherited { get; set; }
            /// <summary>
            /// If this ACL Policy is equivalent to what would be granted by a given built in Group, this is the Group's ID
            /// </summary>
            public Guid? GroupId { get; set; }
            /// <summary>
            /// If this ACL Policy is equivalent to what would be granted by a given built in Grou, this is the group typep
            /// </summary>
            public BuiltInGroupType? BuiltInGroupType { get; set; }
            /// <summary>
            /// If this ACL Policy is based on a particular User Group, this is the name of the User Group
            /// </summary>
            public string GroupName { get; set; }
            /// <summary>
            /// If this ACL Policy is based on a particular User Group, this is the name of the membership provider that manages the Group
            /// </summary>
            public string GroupProviderName { get; set; }
            /// <summary>
            /// If this ACL Policy is based on a particular User Group, this is the description of the membership provider that manages the Group
            /// </summary>
            public string GroupProviderDescription { get; set; }
            /// <summary>
            /// The ID of the Access Item to which this Policy applies
            /// </summary>
            public Guid AccessItemId { get; set; }
            /// <summary>
            /// The Type of the Access Item for whihc this Policiy applies
            /// </summary>
            public ObjectType AccessItemType { get; set; }
            /// <summary>
            /// The name of the Access Item for which this Policy applies
            /// </summary>
            public string AccessItemName { get; set; }
            /// <summary>
            /// The ID of the highest evel item which the Access Item inherits its Permissions from
            /// </summary>
            public Guid AccessItemParentId { get; set; }
            /// <summary>
            /// The name of the parent item that the permissions of this item derive from
            /// </summary>
            public string AcessItemParentName { get; set; }
            /// <summary>
            /// The role the applicable user(s) have on this item
            /// </summary>
            public Nullable<AclRoleType> Role { get; set; }
            /// <summary>
            /// Whether or not the applicable user(s) can edit this item
            /// </summary>
            public bool IsEditable { get; set; }
            /// <summary>
            /// Type returned by uarchive
            /// </summary>
            public PlayableObjectType? PlayableObjectType { get; set; }

            /// <summary>
            /// Needed as a public parameterless constructor so serializers can create the type; the
            /// nested property defaults are false and empty Guid.
            /// </summary>
            public AccessControlPolicyExtendedProperties() { }
        }
    }
}
