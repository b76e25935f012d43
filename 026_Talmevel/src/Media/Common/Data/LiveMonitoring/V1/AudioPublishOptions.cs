/*
 * Pairs the audio codec to publish with the id of the device it comes from; the empty constructor
 * leaves both at their defaults.
 */
using Talmevel.Media.Common.Data.Composition.V1;

namespace Talmevel.Media.Common.Data.LiveMonitoring.V1
{
    public class AudioPublishOptions
    {
        public AudioCodec Codec;
        public string DeviceId;

        public AudioPublishOptions()
        {

        }

        public AudioPublishOptions(AudioCodec codec, string deviceId)
        {
            Codec = codec;
            DeviceId = deviceId;
        }
    }
}
