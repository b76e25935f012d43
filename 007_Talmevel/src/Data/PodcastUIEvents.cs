using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// The user-interface events of a podcast that a tablet player replays (TabletDeliveryParams.TabletUIEvents).
    /// </summary>
    [DataContract]
    public class PodcastUIEvents
    {
    }
}
