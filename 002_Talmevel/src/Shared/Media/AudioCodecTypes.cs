/*
 * Holds fixed media subtype GUIDs for audio codecs. Each one puts a wave format tag in the first
 * group of a shared suffix. AACCodecGuids gathers the four AAC ones, so a caller can test a
 * subtype against that set with one lookup.
 */
namespace Talmevel.Shared.Media
{
    using System;

    /// <summary>
    /// Audio codec ids of media files: the media subtype GUIDs that carry a wave format tag
    /// ({tag}-0000-0010-8000-00AA00389B71).
    /// </summary>
    public static class AudioCodecTypes
    {
        /// <summary>
        /// Only the first group differs between these ids. For example, MPEG_ADTS_AAC and
        /// MPEG_RAW_AAC differ only in 00001600 against 00001601. A Guid compares by value, so a
        /// match needs every group equal, and a subtype with another suffix never matches.
        /// </summary>
        public static readonly Guid RAW_AAC1 = new Guid("000000ff-0000-0010-8000-00aa00389b71"),
                                    MPEG_ADTS_AAC = new Guid("00001600-0000-0010-8000-00aa00389b71"),
                                    MPEG_RAW_AAC = new Guid("00001601-0000-0010-8000-00aa00389b71"),
                                    MPEG_HEAAC = new Guid("00001610-0000-0010-8000-00aa00389b71"),
                                    PCM = new Guid("00000001-0000-0010-8000-00aa00389b71"),
                                    WMAVOICE9 = new Guid("0000000a-0000-0010-8000-00aa00389b71"),
                                    MPEG2Audio = new Guid("00000050-0000-0010-8000-00aa00389b71"),
                                    MPEGLAYER3 = new Guid("00000055-0000-0010-8000-00aa00389b71"),
                                    DOLBY_AC3 = new Guid("00000092-0000-0010-8000-00aa00389b71"),
                                    WMAUDIO3 = new Guid("00000162-0000-0010-8000-00aa00389b71"),
                                    Vorbis = new Guid("0000674f-0000-0010-8000-00aa00389b71"),
                                    Opus = new Guid("0000704f-0000-0010-8000-00aa00389b71");

        /// <summary>
        /// The AAC ids (HLS carries only AAC audio).
        /// </summary>
        public static readonly System.Collections.Generic.IEnumerable<Guid> AACCodecGuids = new[] { RAW_AAC1, MPEG_ADTS_AAC, MPEG_RAW_AAC, MPEG_HEAAC };
    }
}
