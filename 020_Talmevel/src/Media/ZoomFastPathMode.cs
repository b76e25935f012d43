/*
 * Modes for how the optimization service handles the Zoom fast path, with display labels. Values 1
 * to 4 are marked Obsolete without the error flag, so code that uses them still compiles with
 * warnings, and stored numbers still parse; Disabled (0) and mode 5 are the values without that
 * mark.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media
{
    /// <summary>
    /// Different options for how the optimization service handles zoom fast path
    /// </summary>
    public enum ZoomFastPathMode
    {
        /// <summary>
        /// Disabled is 0, so a default-initialized value means the fast path is disabled.
        /// </summary>
        [EnumDescription("Fastpath Disabled, always perform mbr transcode")]
        Disabled = 0,

        [System.Obsolete("Do not use this type, it is 100% deprecated. Bug 93524:Remove deprecated ZoomFastPathMode values")]
        [EnumDescription("DEPRECATED: Metadata-only verification, fallback to mbr transcode")]
        MetadataOnlyVerification = 1,

        [System.Obsolete("Do not use this type, it is 100% deprecated. Bug 93524:Remove deprecated ZoomFastPathMode values")]
        [EnumDescription("DEPRECATED: Deep verification, fallback to mbr transcode")]
        DeepVerification = 2,

        [System.Obsolete("Do not use this type, it is 100% deprecated. Bug 93524:Remove deprecated ZoomFastPathMode values")]
        [EnumDescription("DEPRECATED: Deep verification, fallback to single bitrate transcode")]
        DeepVerificationSingleBitrateFallback = 3,

        [System.Obsolete("Do not use this type, it is 100% deprecated. Bug 93524:Remove deprecated ZoomFastPathMode values")]
        [EnumDescription("DEPRECATED: Deep verification w/ no decode, fallback to single bitrate transcode")]
        DeepVerificationNoDecodeSingleBitrateFallback = 4,

        /// <summary>
        /// Enabled below is an alias for this value, 5, with the same label, so both names parse,
        /// and formatting 5 as text may yield either.
        /// </summary>
        [EnumDescription("Deep verification w/ no decode, fallback to mp4")]
        DeepVerificationNoDecodeMP4Fallback = 5,

        /// <summary>
        /// The name the media import task metadata gives the active mode (fast-path Mp4 and Hls outputs).
        /// </summary>
        [EnumDescription("Deep verification w/ no decode, fallback to mp4")]
        Enabled = DeepVerificationNoDecodeMP4Fallback,
    }
}
