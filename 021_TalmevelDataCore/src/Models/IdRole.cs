using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// IRole that only represents an Id -- only used when checking capabilities so that the data store is 
    /// not hit for every secure object.
    /// </summary>
    [DataContract]
    public class IdRole : IRole
    {
        /// <summary>
        /// The id of the role.
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Initializes an instance of IdRole.
        /// </summary>
        /// <param name="id">The id of the role.</param>
        public IdRole(Guid id)
        {
            // Guid.Empty is accepted here but never matches in IsEqual.
            Id = id;
        }

        /// <summary>
        /// Checks to see if a FullyQualifiedRole is equal to this IRole.
        /// </summary>
        /// <param name="fullyQualifiedRole">The FullyQualifiedRole that is being checked for equality.</param>
        /// <returns>True if the roles are equal, false otherwise.</returns>
        public bool IsEqual(FullyQualifiedRole fullyQualifiedRole)
        {
            // An empty id on either side makes the roles unequal, even when both ids are empty.
            return fullyQualifiedRole != null &&
                Id != System.Guid.Empty &&
                fullyQualifiedRole.Id != System.Guid.Empty &&
                Id == fullyQualifiedRole.Id;
        }
    }
}
