using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing Group information
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000, SortEnumType = typeof(SortOrder), DefaultSort = (int)SortOrder.Name)]
    public class Group : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(Group).Name;

        /// <summary>
        /// Options for sorting groups
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort by group name
            /// </summary>
            Name,
            /// <summary>
            /// Sort by owner's name
            /// </summary>
            OwnerName,
            /// <summary>
            /// Sort by number of members in the group
            /// </summary>
            MemberCount,
            /// <summary>
            /// Sort by the membership provider name
            /// </summary>
            ProviderName,
            /// <summary>
            /// Sort by the membership provider id
            /// </summary>
            ProviderId
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Group() : base(ClassName) { }

        /// <summary>
        /// Loads a basic group.
        /// </summary>
        public Group(Guid id, string name, string providerName)
            : this()
        {
            // Only the provider's Name is filled in; its other members keep their defaults. Owner,
            // counts and permission flags are left at their defaults too.
            this.Id = id;
            this.Name = name;
            // A new provider object is created even when providerName is null.
            this.Provider = new MembershipProvider{ Name = providerName };
        }

        /// <summary>
        /// Gets or sets the id of the user who owns this group, or null if there is no owner
        /// </summary>
        public Guid? OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user who owns this group, or null if there is no owner
        /// </summary>
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or sets the number of members in this group. This may be approximate.
        /// </summary>
        public int MemberCount { get; set; }

        /// <summary>
        /// Gets or sets the external id of authentication provider that created this group, or empty if no external id is available.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets whether this group is private to its individual owner.
        /// Only used in single and session viewing permissions
        /// </summary>
        public Boolean IsPrivate { get; set; }

        /// <summary>
        /// Gets or sets whether a user has access to manage membership to this group using Talmevel interfaces but the membership provider is read only
        /// </summary>
        public Boolean IsFromEditableMembershipProvider { get; set; }

        /// <summary>
        /// Gets or sets whether the user has permission to rename or delete this group.
        /// </summary>
        public Boolean IsEditable { get; set; }

        /// <summary>
        /// Gets or sets whether the user has permission to change which sessions and folders this group has access to.
        /// </summary>
        public Boolean IsAccessEditable { get; set; }

        /// <summary>
        /// Gets or sets the built in status of this group
        /// </summary>
        public BuiltInGroupType BuiltInType { get; set; }

        /// <summary>
        /// Gets or sets whether the user has permission to view this group's membership
        /// </summary>
        public Boolean IsMembershipViewable { get; set; }

        /// <summary>
        /// Gets or sets more information about the membership provider that was used to create this group, or null if it was not loaded. Only populated in single group details
        /// </summary>
        public MembershipProvider Provider { get; set; }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The comparison ignores case. The model must not be null, because its TypeName is
            // read directly.
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
