/*
 * Describes one discovered audio stream as a PackagedMediaInfo of type Audio, adding bitrate,
 * channel, depth, language and sample-rate values, and compares two such descriptions field by
 * field.
 */
namespace Talmevel.Media.Composition.Discovery
{
    public class AudioInfo : PackagedMediaInfo, IPackagedAudioVisualInfo
    {
        #region Fields

        public uint Bitrate { get; set; }

        public uint Channels;

        public ulong ChannelMask;

        public uint Depth { get; set; }

        public string Language;

        public uint MaxBitrate { get; set; }

        public uint SampleRate;

        #endregion

        #region Properties

        public override PackagedMediaInfoType Type => PackagedMediaInfoType.Audio;

        #endregion

        #region Public Methods

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise the shared base fields must
        /// match through CheckEqualCommon, then every audio field, with Language compared ordinally
        /// so a null language equals only another null.
        /// </summary>
        public static bool CheckEqual(AudioInfo a, AudioInfo b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            return PackagedMediaInfo.CheckEqualCommon(a, b) &&
                a.Bitrate == b.Bitrate &&
                a.Channels == b.Channels &&
                a.ChannelMask == b.ChannelMask &&
                a.Depth == b.Depth &&
                string.Equals(a.Language, b.Language) &&
                a.MaxBitrate == b.MaxBitrate &&
                a.SampleRate == b.SampleRate;
        }

        #endregion
    }
}
