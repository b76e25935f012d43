using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// The kind of a media stream
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaStreamType
    {
        /// <summary>
        /// Not yet initialized
        /// </summary>
        [EnumMember]
        Uninitialized = 0,

        /// <summary>
        /// Primary stream
        /// </summary>
        [EnumMember]
        PrimaryStream = 1,

        /// <summary>
        /// Edit stream
        /// </summary>
        [EnumMember]
        EditStream = 2,

        /// <summary>
        /// Secondary stream
        /// </summary>
        [EnumMember]
        SecondaryStream = 3,
    }
}
