using System;
using System.Text;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media {
    /// <summary>
    /// Encoding settings for the thumb stream - used to configure encoder settings in the thumb stream
    /// </summary>
    public enum H264EncoderConfigurationSettings
    {
        Invalid = 0,
        LowestQuality = 1,
        StandardQuality = 2, 
        /// <summary>
        /// Referencing HighQuality is a compile error; 3 stays declared so that value still has a
        /// name.
        /// </summary>
        [Obsolete("This configuration level has been deprecated. Do not use it.", true)]
        [EnumDescription("(Obsolete, Do not use!) HighQuality", Custom = "HideEnumValue")]
        HighQuality = 3,
        HighestQuality = 4,
    }
}
