/*
 * Lists the kinds of content store as an enum that data contract serialization can carry.
 */
using System.Runtime.Serialization;

namespace Talmevel.Storage
{
    [DataContract]
    public enum ContentStoreType
    {
        /// <summary>
        /// Each value is a distinct power of two, and zero has no named member.
        /// </summary>
        [EnumMember]
        Web = 1,
        [EnumMember]
        Data = 2,
        [EnumMember]
        Logs = 4,
        [EnumMember]
        Downloads = 8,
        [EnumMember]
        Archive = 16
    }
}
