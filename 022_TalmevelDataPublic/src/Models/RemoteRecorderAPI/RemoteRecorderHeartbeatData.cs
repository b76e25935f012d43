using System;
using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Represents the heartbeat data that can be sent to a server
    /// </summary>
    public class RemoteRecorderHeartbeatData
    {
        /// <summary>
        /// Gets or sets whether this remote recorder is currently recording, finalizing, idle etc
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderState State { get; set; }

        /// <summary>
        /// Gets or sets how much disk space over this remote recorders reserve limit is available to the remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int DiskSpaceFreeMegabytes { get; set; }

        /// <summary>
        /// Gets or sets the current session the recorder is recording, if any
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? CurrentRecordingSessionId { get; set; }

        /// <summary>
        /// Represents a device on the remote recorder
        /// </summary>
        public class Device
        {
            /// <summary>
            /// Possible values for types of devices
            /// </summary>
            public enum DeviceType
            {
                /// <summary>
                ///  Default value indicating an error in code, no valid device should be of type Unknown
                /// </summary>
                Unknown = 0,


                /// <summary>
                ///  Only capable of capturing audio
                /// </summary>
                Audio = 1,


                /// <summary>
                ///  Only capable of capturing video
                /// </summary>
                Video = 2,

                /// <summary>
                ///  Capable of capturing audio and video
                /// </summary>
                AudioVideo = 3,

                /// <summary>
                ///  A camera (RemoteRecorderHelpers maps it to DeviceMediaType.Camera)
                /// </summary>
                Camera = 4,

                /// <summary>
                ///  A slide source, the screen or a presentation (DeviceMediaType.Slide)
                /// </summary>
                Slide = 5
            }

            /// <summary>
            /// Represents a unique, but ideally human readable identifier
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string DeviceId { get; set; }

            /// <summary>
            /// Gets or sets the name of the device.
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the type of the device.
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public DeviceType Type { get; set; }
        }

        /// <summary>
        /// Represents a device with all possible available previes
        /// </summary>
        public class DeviceDescriptionWithPreview
        {
            /// <summary>
            /// Gets or sets the device description
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public Device Device { get; set; }

            /// <summary>
            /// Gets or sets the preview associated with the device
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public RemoteRecorderDevicePreview Preview { get; set; }
        }

        /// <summary>
        /// Gets or sets list of connected devices and available previews
        /// An empty array means that the recorder is currently connected to no devices, while
        /// null means that the list of devices has not been updated
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("ConnectedDevicesWithPreviews", Description = "List of connected devices and available previews. If excluded or null, the list of connected devices will not be updated.")]
        public DeviceDescriptionWithPreview[] ConnectedDevicesWithPreviews { get; set; }

        /// <summary>
        /// This flag is left out of the public documentation but still serialized, because no JSON
        /// attribute hides it. Its default of false is sent whenever a sender does not set it, so a
        /// receiver cannot tell "not blocked" apart from "not reported". Unlike
        /// ConnectedDevicesWithPreviews, where null means "not updated" and an empty array means
        /// "no devices", this flag has no such third state. DiskSpaceFreeMegabytes is an int, so
        /// values above int.MaxValue megabytes cannot be represented.
        /// </summary>
        [PublicModelDocumentation("LiveMonitoringBlocked", ExcludeFromDocumentation = true)]
        public bool LiveMonitoringBlocked { get; set; }
    }
}
