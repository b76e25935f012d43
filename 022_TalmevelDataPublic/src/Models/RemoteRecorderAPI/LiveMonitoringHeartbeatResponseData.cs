using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// This is a class in the RemoteRecorder Heartbeat response that says how, if we should, do live monitoring.
    /// (In other code this object is sometimes referred to as "LiveMonitoringData.")
    /// </summary>
    public class LiveMonitoringHeartbeatResponseData
    {
        /// <summary>
        /// Get or sets the mode - which determines the level of live monitoring the Remote Recorder
        /// should do.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [JsonConverter(typeof(StringEnumConverter))]
        public LiveMonitoringMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the string id for this particular monitoring session.
        /// If this string changes, then the Remote Recorder needs to set up a
        /// new WebRTC session.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Id { get; set; }

        /// <summary>
        /// A LiveMonitoringHeartbeatResponseData default constructor.
        /// </summary>
        public LiveMonitoringHeartbeatResponseData() { }

        /// <summary>
        /// A LiveMonitoringHeartbeatResponseData constructor with the mode and id specified.
        /// </summary>
        public LiveMonitoringHeartbeatResponseData(LiveMonitoringMode mode, string id)
        {
            // Both values are stored as given, with no check. A null or changed Id is passed on to
            // the recorder as it stands. Mode goes out as its enum name, not its number, because
            // of the StringEnumConverter on the property.
            Mode = mode;
            Id = id;
        }
    }
}
