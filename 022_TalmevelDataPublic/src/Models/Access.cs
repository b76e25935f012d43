using Talmevel.Data.Public.Attributes;
using System;
using System.Xml.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Sets 50 as the default page size and 1000 as the maximum for this type.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Access : ModelBase<Guid>
    {
        /// <summary>
        /// The CLR class name "Access" becomes the type name handed to ModelBase, so renaming the
        /// class changes that stored and compared name.
        /// </summary>
        public static readonly string ClassName = typeof(Access).Name;

        /// <summary>
        /// Passes the fixed ClassName, so every Access carries the same type name whoever creates
        /// it. Item, Receiver and the role fields stay unset until assigned.
        /// </summary>
        public Access() : base(ClassName)
        {

        }

        /// <summary>
        /// Item that this access is assigned to.
        ///
        /// For serialization, we can only include the short version of this.
        /// </summary>
        public ModelBase Item { get; set; }

        /// <summary>
        /// Role that this assigns, retrievable as a legacy enumeration.
        /// </summary>
        public AclRoleType Role { get; set; }

        /// <summary>
        /// The Id of the role that the Access grants to the user or group.
        ///
        /// Null if this is not a custom role.
        /// </summary>
        public Guid? RoleId { get; set; }

        /// <summary>
        /// The name of the role that the Access grants to the user or group.
        ///
        /// Null if this is not a custom role.
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Flag indicating whether the logged in user can change
        /// the level of access the receiver has for this resource.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// The receiver of the Access.
        /// </summary>
        public ModelBase Receiver { get; set; }

        /// <summary>
        /// Flag indicating whether the Access rights were inherited from
        /// another entity or assigned directly to this resource.
        /// </summary>
        public bool IsInherited { get; set; }

        /// <summary>
        /// Additional collections to include along with Aggregation.
        /// </summary>
        public class IncludeProperties
        {
            /// <summary>
            /// Use this property to return accesses for all children of this folder that inherit from this folder.
            /// </summary>
            public const string InheritingDescendants = "InheritingDescendants";
        }
    }
}
