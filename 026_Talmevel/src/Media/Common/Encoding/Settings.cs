using Talmevel.Settings;
using System.Collections.Generic;

namespace Talmevel.Media.Common.Encoding
{
    public class Settings : SettingsProvider<Settings>
    {
        // Force encoder output to be a multiple of these values (to
        // avoid H.264 encoder segfaults with ZVS, where output
        // needs to be a multiple of 16). Setting to 8 and 2
        public int H264HeightFactor { get; set; } = 2;

        public int H264WidthFactor { get; set; } = 8;

        // Audio fields

        // A 44kHz default sampling rate is the default we use if we get encodey with 8kHz or 11kHz
        // stereo, because they break on iPhone.
        //
        // Also note that our audio player in other formats seems to have trouble playing back
        // audio with higher than 44k, so there's other reasons for bumping up sampling rate.
        public int DefaultAudioSampleRate { get; } = 44100;

        // Sometimes audio will be too litte, so bump up the sampling rate to normalize. Whenever
        // we see these key values, we map them to other values.
        // Any other (key, value) pair in this map should be known to work with the encoder and the
        // rest of the post-encode plumbing.
        public Dictionary<int, int> SampleRateConversionMappings { get; } = new Dictionary<int, int>
        {
            {11025, 44100},
            {4000,  48000}
        };

        public int DefaultAudioChannelCount { get; set; } = 2;

        // The bitrate that is considered too low for iPhone to understand.  If the bitrate is lower than
        // this number, then we bump the bitrate a bit to make sure it's understood.
        public int AudioBitrateBumpThreshold { get; set; } = 1024 * 96;  // 96 kilobits

        /// <summary>
        /// This applies only to bitrates below AudioBitrateBumpThreshold, before the extra 1024 bps
        /// is added.
        /// </summary>
        public double AudioBitrateBumpMultiplier { get; set; } = 1.15;


        // The audio channel counts the encoder supports
        public HashSet<int> SupportedAudioChannelCounts { get; set; } = new HashSet<int> { 1, 2 };

        // Encoder will encode to a bitrate that is atmost `MaxBitrateMutiple` * (OutputBitrate)
        // Primarily used for 1-pass VBR encoding where bitrate proves a recommendation, not a fixed bitrate.
        public double MaxBitrateMultiple { get; set; } = 2.0;
    }
}
