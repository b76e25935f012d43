/*
 * Bundles the audio publish options with a STUN server URL, both set only through the constructor
 * and stored as given, null included.
 */
namespace Talmevel.Media.Common.Data.LiveMonitoring.V1
{
    public class LiveMonitoringClientStartInfo
    {
        public AudioPublishOptions AudioPublishOptions;
        public string StunUrl;

        public LiveMonitoringClientStartInfo(AudioPublishOptions audioPublishOptions, string stunUrl)
        {
            this.AudioPublishOptions = audioPublishOptions;
            this.StunUrl = stunUrl;
        }
    }
}
