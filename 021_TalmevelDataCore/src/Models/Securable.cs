using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model of a securable object.
    /// </summary>
    public class Securable : ISecurable
    {
        /// <summary>
        /// The ID of the security object.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The Type of the security object.
        /// </summary>
        public SecurableType Type { get; private set; }

        /// <summary>
        /// Initializes an instance of Securable.
        /// </summary>
        /// <param name="id">The id of the securable.</param>
        /// <param name="type">The type of the securable.</param>
        public Securable(Guid id, SecurableType type)
        {
            // Id and type are fixed once the object is constructed.
            Id = id;
            Type = type;
        }
    }
}
