using Talmevel.Common.Media;

namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// An AAC encode of the input's audio into destFile (an MP4 audio file; every caller passes pipeOutput false), with
    /// the given channel count (null keeps the input's) and sample rate. The maximum bitrate is the target times the
    /// encoder settings' multiple.
    /// </summary>
    public class AudioAacEncodeOutputConfig : AudioEncodeOutputConfig
    {
        public AudioAacEncodeOutputConfig(string destFile, int targetBitrate, int? outputChannelCount, int sampleRateHz, bool pipeOutput, AacEncoderSettings encoderSettings)
            : base(destFile, targetBitrate, (int)(encoderSettings.MaxBitrateMultiple * targetBitrate), outputChannelCount, sampleRateHz, adjustAudioTimestamps: false)
        {
        }
    }
}
