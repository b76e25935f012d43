using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media
{
    /// <summary>
    /// Specifies the level of H264 encoder configuration
    /// </summary>
    public enum H264EncoderConfigurationSettings
    {
        /// <summary>
        /// Invalid configuration
        /// </summary>
        Invalid,

        /// <summary>
        /// Could indicate QHD(960x540) or analogous resolutions
        /// </summary>
        LowestQuality,

        /// <summary>
        /// Could indicate 960x540 or analogous resolutions
        /// </summary>
        StandardQuality,

        /// <summary>
        /// Could indicate 720p or analogous resolutions
        /// </summary>
        [System.Obsolete("This configuration level has been deprecated. Do not use it.", true)]
        [EnumDescription(Description = "(Obsolete, Do not use!) HighQuality", Custom = "HideEnumValue")]
        HighQuality,

        /// <summary>
        /// Could indicate 1080p or analogous resolutions
        /// </summary>
        HighestQuality,

        // The names the composition engine (027) uses: the mobile viewer encode and the low-noise edit encode.
        QUALITY_FACTOR_Video_Mobile = LowestQuality,
        QUALITY_FACTOR_Video_HQWithLowerNoise = HighestQuality,
    }
}
