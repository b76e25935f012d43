using System.Collections.Generic;

namespace Talmevel.Shared.Media
{
    /// <summary>
    /// Four-Character Codes widely used in AVI and Media Foundation Format. 
    /// https://wiki.multimedia.cx/index.php/List_of_FourCCs_by_CODEC
    /// </summary>
    public static class VideoCodecTypes
    {
        //H.264/AVC is a widely used codec for streaming. This list may not be exhaustive.
        public static readonly uint AVC1 = 826496577;
        /// <summary>
        /// Values are compared as exact uints, so each letter-case variant needs its own entry.
        /// </summary>
        public static readonly uint avc1 = 828601953; // lower case variant of 'AVC1'
        public static readonly uint H264 = 875967048;
        public static readonly uint h264 = 875967080; // lower case variant of 'H264'
        public static readonly uint x264 = 875967064;
        public static readonly uint X264 = 875967096;

        /// <summary>
        /// A membership test over this list is exact, so a code absent here is not treated as
        /// H.264.
        /// </summary>
        public static readonly IEnumerable<uint> H264CodecFourCCs = new List<uint>()
        {
            AVC1,
            avc1,
            H264,
            h264,
            x264,
            X264
        };

        //Other codecs used in Talmevel
        public static readonly uint H263 = 859189832;
        public static readonly uint h263 = 859189864; // lower case variant of 'H263'
        public static readonly uint xvid = 1684633208;

        //Windows Media Video FourCC Codes: https://msdn.microsoft.com/en-us/library/windows/desktop/dd424619(v=vs.85).aspx
        public static readonly uint WVC1 = 826496599;
        public static readonly uint WMV1 = 827739479;
        public static readonly uint WMV2 = 844516695;
        public static readonly uint WMV3 = 861293911;
        public static readonly uint WMVA = 1096174935;

        public static readonly uint DAVC = 1129726276;

        //Motion JPEG. This is the most common type.
        public static readonly uint MJPG = 1196444237;

        public static readonly uint MSS1 = 827544397;
        public static readonly uint MSS2 = 844321613;

        //MPEG Codecs. This codec appears in FLV transcodes
        public static readonly uint m2v1 = 829829741;
        public static readonly uint M2V1 = 827732557;
        public static readonly uint mp2v = 1983017069;
        public static readonly uint MP2V = 1446142029;

        public static readonly uint VP8 = 808996950;
        public static readonly uint VP9 = 809062486;

        //GoTo Meeting codec. Note this codec is four characters but has an unusual format in hex (CC, XX, XX, 00)
        //where CC is the prefix and XX are meant to differentiate between options
        public static readonly uint G2MCodecMask = 0x00FFFFFFu;
        public static readonly uint G2MCodecPrefix = 0x004D3247u;

        /// <summary>
        /// Ignores the top byte, so any code whose low three bytes equal the prefix matches.
        /// </summary>
        public static bool IsG2MCodec(uint codecFourCC)
        {
            return ((G2MCodecMask & codecFourCC) == G2MCodecPrefix);
        }
    }
}
