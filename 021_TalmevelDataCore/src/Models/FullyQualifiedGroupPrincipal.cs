using System;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A principal representing a group that can be used to check capabilities.
    /// </summary>
    public class FullyQualifiedGroupPrincipal : Principal
    {
        /// <summary>
        /// The name of the group
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// The name of the group provider the group is from
        /// </summary>
        public string GroupProviderName { set; get; }

        /// <summary>
        /// What type of group this is
        /// </summary>
        public GroupType GroupType { get; private set; }

        /// <summary>
        /// Constructs a FullyQualifiedGroupPrincipal
        /// </summary>
        /// <param name="id">The id of the group</param>
        /// <param name="groupName">The name of the group</param>
        /// <param name="groupProviderName">The name of the group provider that this group is from</param>
        /// <param name="groupType">The type of group that this is</param>
        public FullyQualifiedGroupPrincipal(Guid id, string groupName, string groupProviderName, GroupType groupType)
            : base(id, PrincipalType.Group)
        {
            GroupName = groupName;
            GroupProviderName = groupProviderName;
            GroupType = groupType;
        }

        /// <summary>
        /// Checks to see if this group is equal to another group.
        /// </summary>
        /// <param name="groupPrincipal">The other group to check against.</param>
        /// <returns>True if the groups are equal, false otherwise.</returns>
        public override bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            // A null argument is never equal, so callers need not check before comparing.
            if (groupPrincipal == null)
            {
                return false;
            }

            // Id is a Guid from the base constructor; when both sides carry one, it alone decides
            // equality and the names are not consulted.
            if (Id != null && groupPrincipal.Id != null)
            {
                return Id == groupPrincipal.Id;
            }

            // Fallback match needs name, provider and type all equal; two groups with the same
            // name from different providers stay distinct.
            return GroupName == groupPrincipal.GroupName &&
                   GroupProviderName == groupPrincipal.GroupProviderName &&
                   GroupType == groupPrincipal.GroupType;
        }

        /// <summary>
        /// Checks to see if this principal is equal to a user principal.
        /// </summary>
        /// <param name="userPrincipal">The user principal to compare to.</param>
        /// <returns>False as group and user principals can never be equal.</returns>
        public override bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            // A group never equals a user, even when both share an id.
            return false;
        }
    }
}
