using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model of a named securable object with an optional parent.
    /// </summary>
    public class FullyQualifiedSecurable : Securable
    {
        /// <summary>
        /// The Name of the security object.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The parent of the security object.
        /// </summary>
        public FullyQualifiedSecurable Parent { get; set; }

        /// <summary>
        /// Initializes an instance of FullyQualifiedSecurable.
        /// </summary>
        /// <param name="id">The id of the securable.</param>
        /// <param name="name">The name of the security object.</param>
        /// <param name="type">The type of the securable.</param>
        public FullyQualifiedSecurable(Guid id, string name, SecurableType type) : base(id, type)
        {
            // The name is fixed at construction; Parent can be set later and is null for a
            // top-level object.
            Name = name;
        }
    }
}
