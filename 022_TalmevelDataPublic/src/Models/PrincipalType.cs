using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    ///   Represents whether a principal refers to an individual, or a collection of principals.
    /// </summary>
    [DataContract]
    public enum PrincipalType
    {
        /// <summary>
        ///   Represents an individual principal, such as a user.
        /// </summary>
        [EnumMember]
        User,

        /// <summary>
        ///   Represents a collection of principals, such as a group of users.
        /// </summary>
        [EnumMember]
        Group
    }
}
