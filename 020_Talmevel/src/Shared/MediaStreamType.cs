using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Defines a stream type.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaStreamType
    {
        /// <summary>
        /// Uninitialized is 0, the default of this type, so a stream whose type was never set reads
        /// as Uninitialized.
        /// </summary>
        [EnumMember]
        Uninitialized,

        /// <summary>
        /// The primary stream should contain synchronized presentation and content stream item states
        /// </summary>
        [EnumMember]
        PrimaryStream,

        /// <summary>
        /// Indicates a stream that will consume presentation stream items during the creation.
        /// </summary>
        [EnumMember]
        EditStream,

        /// <summary>
        /// Indicates a second stream recorded during the session creation.
        /// </summary>
        [EnumMember]
        SecondaryStream
    }
}
