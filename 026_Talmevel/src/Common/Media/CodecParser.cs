using Talmevel.Log.Application;
using Talmevel.Shared.Media;
using System;
using System.Collections.Generic;

namespace Talmevel.Common.Media
{
    public static class CodecParser
    {
        /// <summary>
        /// Maps lower-case encoder codec names to audio codec Guids; built on first use.
        /// </summary>
        private static readonly Lazy<Dictionary<string, Guid>> LazyAudioCodecNameToId = new Lazy<Dictionary<string, Guid>>(() => new Dictionary<string, Guid>()
        {
            { "aac", AudioCodecTypes.MPEG_ADTS_AAC },
            { "ac3", AudioCodecTypes.DOLBY_AC3 },
            { "mp2", AudioCodecTypes.MPEG2Audio },
            { "mp3", AudioCodecTypes.MPEGLAYER3 },
            { "wmapro", AudioCodecTypes.WMAUDIO3 },
            { "wmavoice", AudioCodecTypes.WMAVOICE9 },

            // Similarly to our avc1 mapping, this is a widely-used fallback value for PCM codecs.
            // It probably shouldn't exist, but it does. See https://github.com/ffmpeg/ffmpeg/blob/7f95da872f032bd40c3cdb96202076e4b493b9bb/libavformat/riff.c#L265
            // and particularly line 456.
            { "pcm_mulaw", AudioCodecTypes.PCM },
            { "pcm_alaw", AudioCodecTypes.PCM },
            { "pcm_f64le", AudioCodecTypes.PCM },
            { "pcm_f64be", AudioCodecTypes.PCM },
            { "pcm_f32le", AudioCodecTypes.PCM },
            { "pcm_f32be", AudioCodecTypes.PCM },
            { "pcm_s24le", AudioCodecTypes.PCM },
            { "pcm_u24le", AudioCodecTypes.PCM },
            { "pcm_s24be", AudioCodecTypes.PCM },
            { "pcm_u24be", AudioCodecTypes.PCM },
            { "pcm_s16le", AudioCodecTypes.PCM },
            { "pcm_u16le", AudioCodecTypes.PCM },
            { "pcm_s16be", AudioCodecTypes.PCM },
            { "pcm_u16be", AudioCodecTypes.PCM },
            { "pcm_s8", AudioCodecTypes.PCM },
            { "pcm_u8", AudioCodecTypes.PCM },

            { "opus", AudioCodecTypes.Opus },
            { "vorbis", AudioCodecTypes.Vorbis }

        });

        /// <summary>
        /// Video names map to FourCC values; "mjpeg" and "mjpg" both map to MJPG, and "mpeg4" maps
        /// to H263.
        /// </summary>
        private static readonly Lazy<Dictionary<string, uint>> LazyVideoCodecNameToFourCC = new Lazy<Dictionary<string, uint>>(() => new Dictionary<string, uint>()
        {
            { "h264", VideoCodecTypes.H264 },
            { "mjpeg", VideoCodecTypes.MJPG },
            { "mjpg", VideoCodecTypes.MJPG },
            { "mpeg2video", VideoCodecTypes.mp2v },

            { "mss2", VideoCodecTypes.MSS2 },
            { "mss1", VideoCodecTypes.MSS1 },

            { "mpeg4", VideoCodecTypes.H263 },
            { "vc1", VideoCodecTypes.WVC1 },

            { "vp8", VideoCodecTypes.VP8 },
            { "vp9", VideoCodecTypes.VP9 }
        });

        static Dictionary<string, Guid> AudioCodecNameToId => LazyAudioCodecNameToId.Value;
        static Dictionary<string, uint> VideoCodecNameToFourCC => LazyVideoCodecNameToFourCC.Value;

        /// <summary>
        /// Try to parse an ffmpeg/ffprobe codec name into an audio codec ID. Log if unable.
        /// </summary>
        /// <param name="codedName"></param>
        /// <param name="audioCodecId"></param>
        /// <returns>True if codecName parsed successfully to an ID</returns>
        public static bool TryParseAudioCodecId(string codedName, out Guid? audioCodecId)
        {
            // Lookup is case-insensitive because keys are all lower case and the input is lowered
            // with the invariant culture.
            string processName = codedName?.ToLowerInvariant();
            if (!string.IsNullOrEmpty(processName) && AudioCodecNameToId.ContainsKey(processName))
            {
                audioCodecId = AudioCodecNameToId[processName];
                return true;
            }
            // Unmapped, null or empty names are logged with the name as given, before lowering,
            // and give false with a null ID.
            ApplicationLogger.LogSafe(EventDefinition.CodecParser_Unmapped_AudioCodecId, codedName);
            audioCodecId = null;
            return false;
        }

        /// <summary>
        /// Try to parse an ffmpeg/ffprobe codec name into an video codec FourCC. Log if unable.
        /// </summary>
        /// <param name="codecName"></param>
        /// <param name="videoCodecFourCC"></param>
        /// <returns>True if codecName parsed successfully to a FourCC</returns>
        public static bool TryParseVideoCodecFourCC(string codecName, out uint? videoCodecFourCC)
        {
            // Same case-insensitive rule as the audio lookup.
            string processName = codecName?.ToLowerInvariant();
            if (!string.IsNullOrEmpty(processName)
                && VideoCodecNameToFourCC.ContainsKey(processName))
            {
                videoCodecFourCC = VideoCodecNameToFourCC[processName];
                return true;
            }
            // Null, empty or unknown names are logged and return false with a null FourCC.
            ApplicationLogger.LogSafe(EventDefinition.CodecParser_Unmapped_VideoCodecFourCC, codecName);
            videoCodecFourCC = null;
            return false;
        }
    }
}
