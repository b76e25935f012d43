using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Security interface that exposes the set of accesses
    /// assigned to the entity, as well as if an entity inherits
    /// its access from a parent along with the other information needed
    /// to correctly display that information.
    /// </summary>
    public class AccessItem : ModelBase<Guid>
    {
        /// <summary>
        /// Get or set the current access details
        /// for the built in group on current entity
        /// </summary>
        public Access BuiltInGroupAccess
        {
            get; set;
        }

        /// <summary>
        /// Get or set the current available share options
        /// for the built in groups of on current entity
        /// </summary>
        public IEnumerable<Access> BuiltInGroupShareOptions
        {
            get; set;
        }

        /// <summary>
        /// Get or set the current available share options
        /// </summary>
        public IEnumerable<Role> ShareOptions
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the parent of this resource for access.
        /// </summary>
        public ModelBase Parent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current item is inheriting its access from its parent.
        /// </summary>
        public bool IsInheritingAccess { get; set; }

        /// <summary>
        /// Gets or sets the item to inherit accesses from, if there is one.
        ///
        /// This can return a different item than the parent of this item, because access is inherited from folders
        /// as well as collections.  This will generally be the same as parent in Sessions (which cannot have
        /// explicit ACLs and only inherit), but will generally be different for Folders (which inherit from their
        /// parent's ACLs but also the EnabledGroupsFolder in their site).
        /// </summary>
        public ModelBase InheritableAncestor { get; set; }

        /// <summary>
        /// Unlike Access and Brand, no ClassName is fixed here. Each caller chooses the type name,
        /// so ModelBase receives the value passed in rather than the CLR class name. The access,
        /// share and parent properties all start unset.
        /// </summary>
        public AccessItem(string typeName)
            : base(typeName)
        {
            // We provide a constructor to require setting the type name.
        }
    }
}
