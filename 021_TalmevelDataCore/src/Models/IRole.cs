using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A role that can be compared with its fully described form.
    /// </summary>
    public interface IRole
    {
        /// <summary>
        /// Role ID.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Check if this role is the same role as in the fullyQualifiedRole
        /// </summary>
        /// <param name="fullyQualifiedRole">Role to compare with</param>
        /// <returns></returns>
        bool IsEqual(FullyQualifiedRole fullyQualifiedRole);
    }
}
