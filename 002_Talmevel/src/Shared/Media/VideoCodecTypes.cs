namespace Talmevel.Shared.Media
{
    using System.Collections.Generic;

    /// <summary>
    /// Utility methods and constants for working with ffmpeg's VideoCodecType enumeration
    /// </summary>
    public static class VideoCodecTypes
    {
        /// <summary>
        /// These are FourCC codes read as little-endian uint32, which is why case variants of the
        /// same name have different values.
        /// </summary>
        public static readonly uint AVC1 = 826496577u,
                                     avc1 = 828601953u,
                                     H264 = 875967048u,
                                     h264 = 875967080u,
                                     x264 = 875967064u,
                                     X264 = 875967096u,
                                     WVC1 = 826496599u,
                                     WMV1 = 827739479u,
                                     WMV2 = 844516695u,
                                     WMV3 = 861293911u,
                                     WMVA = 1096174935u,
                                     DAVC = 1129726276u;

        /// <summary>
        /// H.264 is recognised under several FourCC spellings, and membership in this list is
        /// tested by exact value.
        /// </summary>
        public static readonly List<uint> H264CodecFourCCs = new List<uint> { AVC1, avc1, H264, h264, x264, X264 };

        /// <summary>
        /// Mask to get the codec prefix for all of the G2M codec types.  To use, do:
        /// (MediaProperties.VideoCodecType & G2MCodecMask) == G2MCodecPrefix
        /// </summary>
        public static readonly uint G2MCodecMask = 16777215u,
                                    G2MCodecPrefix = 5059143u;

        /// <summary>
        /// Returns true if the codec 4CC is one of the G2M codecs.
        /// </summary>
        /// <param name="codecFourCC">the codec 4CC to check</param>
        /// <returns></returns>
        public static bool IsG2MCodec(uint codecFourCC)
        {
            return (G2MCodecMask & codecFourCC) == G2MCodecPrefix;
        }
    }
}
