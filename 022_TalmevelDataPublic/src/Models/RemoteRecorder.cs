using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A remote recorder as the public API and IRemoteRecorderRepository see it.
    /// </summary>
    public class RemoteRecorder : ModelBase<Guid>
    {
        /// <summary>
        /// Quality profile of one stream of a recording, as the heartbeat and schedule responses carry it
        /// (RemoteRecorderHeartbeatResponse, RemoteRecorderSchedule).
        /// </summary>
        public class QualitySettings
        {
            /// <summary>Video bitrate.</summary>
            public int VideoBitrate { get; set; }

            /// <summary>Audio bitrate.</summary>
            public int AudioBitrate { get; set; }

            /// <summary>Frame rate.</summary>
            public int Framerate { get; set; }

            /// <summary>Number of pixels of a frame.</summary>
            public int PixelCount { get; set; }

            /// <summary>Number of multiple-bitrate streams.</summary>
            public int MultipleBitrateCount { get; set; }
        }
    }
}
