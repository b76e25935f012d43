namespace Talmevel.Data.Core.Models
{
    using System;
    using Talmevel.Data;
    using Talmevel.Data.Public;

    /// <summary>
    /// Represents the info of a principal in a permission context. A principal is either a user or a group.
    /// Since a group could have its granular GUID as NULL (special groups defined by Talmevel like ALL_USERS 
    /// and PUBLIC do not need granular records, we only use the GroupType enum to uniquely identify these built-in groups. 
    /// </summary>
    public class Principal : IPrincipal
    {
        /// <summary>
        /// Initializes a new object.
        /// </summary>
        /// <param name="id">The granular ID of the principal, for users it is the UserId Guid, for groups it is Groups.Id Guid.</param>
        /// <param name="type">The type of the principal.</param>
        public Principal(Guid id, PrincipalType type)
        {
            // The constructor always assigns a value, but the public setter can later null Id,
            // after which both IsEqual overloads return false.
            this.Id = id;
            this.Type = type;
        }

        /// <summary>
        /// Gets the granular ID ofthe Principal.
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets the type of the Principal.
        /// </summary>
        public PrincipalType Type { get; private set; }

        /// <summary>
        /// Test whether the principal has the same ID as a group.
        /// </summary>
        /// <param name="groupPrincipal">The FullyQualifiedGroupPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public virtual bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            // Both Ids must be non-null and the types must match. A Principal with a null Id never
            // equals a group, including built-in groups without a granular record.
            return groupPrincipal != null && this.Id.HasValue && groupPrincipal.Id.HasValue && this.Id.Value == groupPrincipal.Id.Value && this.Type == groupPrincipal.Type;
        }

        /// <summary>
        /// Test whether the principal has the same ID as a user.
        /// </summary>
        /// <param name="userPrincipal">The FullyQualifiedUserPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public virtual bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            // The same rule applies for users: both Ids are required and the types must match.
            return userPrincipal != null && this.Id.HasValue && userPrincipal.Id.HasValue && this.Id.Value == userPrincipal.Id.Value && this.Type == userPrincipal.Type;
        }
    }

    /// <summary>
    /// Represents a built-in group, e.g. all@public.
    /// </summary>
    public class BuiltInGroupPrincipal : IPrincipal
    {
        /// <summary>
        /// Initializes a new object.
        /// </summary>
        /// <param name="groupType">The type of the built-in group.</param>
        public BuiltInGroupPrincipal(GroupType groupType)
        {
            // Only these two group types are accepted; any other value throws, so a built-in
            // principal always carries one of them.
            if(groupType != GroupType.AllUsers && groupType != GroupType.Public)
            {
                throw new ArgumentException("A BuiltInGroupPrincipal must be AllUsers or Public");
            }

            this.GroupType = groupType;
            // Type is fixed to Group, and IsEqual on a user always returns false.
            this.Type = PrincipalType.Group;
        }

        /// <summary>
        /// Gets the granular ID ofthe Principal.
        /// </summary>
        /// <remarks>
        /// Since built-in groups don't have granular IDs, we use their group types for matching.
        /// </remarks>
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets the type of the built-in group.
        /// </summary>
        public GroupType GroupType { get; private set; }

        /// <summary>
        /// Gets the type of the Principal.
        /// </summary>
        public PrincipalType Type { get; private set; }

        /// <summary>
        /// Test whether the principal has the same ID as a fully qualified group.
        /// </summary>
        /// <param name="groupPrincipal">The FullyQualifiedGroupPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            if(groupPrincipal == null)
            {
                return false;
            }

            // The Guid is preferred when both sides have one; a Guid mismatch returns false even
            // if the group types agree.
            if(this.Id != null && groupPrincipal.Id != null)
            {
                return this.Id == groupPrincipal.Id;
            }

            // Since FullyQualifiedGroupPrincipal passed from client does not have a granular Id, so only use the group type for matching
            return this.GroupType == groupPrincipal.GroupType;
        }

        /// <summary>
        /// Test whether the principal has the same ID as a user.
        /// </summary>
        /// <param name="userPrincipal">The FullyQualifiedUserPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            // A group can never equal a user.
            return false;
        }
    }

    /// <summary>
    /// Represents a group specified by its name and provider name.
    /// </summary>
    public class GroupNamePrincipal : IPrincipal
    {
        /// <summary>
        /// Initializes a new object.
        /// </summary>
        /// <param name="groupName">Group name.</param>
        /// <param name="groupProviderName">The name of the membership provider that provides this group.</param>
        public GroupNamePrincipal(string groupName, string groupProviderName)
        {
            this.GroupName = groupName;
            this.GroupProviderName = groupProviderName;
            this.Type = PrincipalType.Group;
        }

        /// <summary>
        /// Gets the granular ID ofthe Principal.
        /// </summary>
        /// <remarks>
        /// When no granular ID is available, the group name and provider name are used for matching.
        /// </remarks>
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets the group name.
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Gets the group provider name.
        /// </summary>
        public string GroupProviderName { get; private set; }

        /// <summary>
        /// Gets the type of the Principal.
        /// </summary>
        public PrincipalType Type { get; private set; }

        /// <summary>
        /// Test whether the principal has the same ID as a fully qualified group.
        /// </summary>
        /// <param name="groupPrincipal">The FullyQualifiedGroupPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            if (groupPrincipal == null)
            {
                return false;
            }

            // When both sides have Guids they decide the match, and the names are ignored.
            if (this.Id != null && groupPrincipal.Id != null)
            {
                return this.Id == groupPrincipal.Id;
            }

            // The fallback is an ordinal, case-sensitive comparison of both name and provider. Two
            // null names compare equal, so two nameless principals match.
            return (this.GroupName == groupPrincipal.GroupName && this.GroupProviderName == groupPrincipal.GroupProviderName);
        }

        /// <summary>
        /// Test whether the principal has the same ID as a user.
        /// </summary>
        /// <param name="userPrincipal">The FullyQualifiedUserPrincipal object.</param>
        /// <returns>Whether they are the same.</returns>
        public bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            // A group can never equal a user.
            return false;
        }
    }
}
