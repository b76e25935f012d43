using System;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Identifies the specific mode of OEM VR capture. This is used by the Media
    /// Packager and the viewer to appropriately configure the projection and
    /// viewport
    /// </summary>
    [Serializable]
    [DataContract]
    public enum MediaVRType
    {
        /// <summary>
        /// No VR is configured.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "None")]
        None = 0,

        /// <summary>
        /// 360 degree video that requires full projection and viewport.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "360")]
        Full = 1,

        /// <summary>
        /// 180 degree video that requires half projection and viewport.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "180")]
        Half = 2
    }
}
