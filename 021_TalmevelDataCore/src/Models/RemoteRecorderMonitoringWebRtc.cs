using System;


namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model used to store a Remote Recorder's monitoring information for WebRTC
    /// </summary>
    public class RemoteRecorderMonitoringWebRtc
    {
        /// <summary>
        /// The customer identifier associated with the Remote Recorder.
        /// </summary>
        public int AffiliationId { get; set; }

        /// <summary>
        /// The presentation identifier associated with the Remote Recorder.
        /// </summary>
        public Guid RemoteRecorderPublicId { get; set; }

        /// <summary>
        /// Server Name associated with the Remote Recorder.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Room Number associated with the Remote Recorder
        /// </summary>
        public int RoomNumber { get; set; }

        /// <summary>
        /// Access token used to access monitoring stream associated with the Remote Recorder
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Secret associated with the Remote Recorder.
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// Janus Session Handle associated with the Remote Recorder.
        /// </summary>
        public string JanusSessionHandle { get; set; }

        /// <summary>
        /// Janus Plugin Handle associated with the Remote Recorder.
        /// </summary>
        public string JanusPluginHandle { get; set; }

        /// <summary>
        /// Time the monitoring stream was created.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
