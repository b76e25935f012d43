using System;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Virtual reality projection of a media file
    /// </summary>
    [DataContract]
    [Serializable]
    public enum MediaVRType
    {
        /// <summary>
        /// Not a VR media
        /// </summary>
        [EnumMember, EnumDescription(Description = "None")]
        None = 0,

        /// <summary>
        /// 360 degree media
        /// </summary>
        [EnumMember, EnumDescription(Description = "360")]
        Full = 1,

        /// <summary>
        /// 180 degree media
        /// </summary>
        [EnumMember, EnumDescription(Description = "180")]
        Half = 2,
    }
}
