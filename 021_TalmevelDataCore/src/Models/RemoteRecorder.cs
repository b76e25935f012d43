namespace Talmevel.Data.Core.Models
{
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.RemoteRecorderAPI;
    using Talmevel.Media;
    using Talmevel.Shared;
    using Talmevel.Shared.Helpers;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Serialized model for a remote recording machine. It also builds the per-device list that
    /// combines the recorder config with preview data.
    /// </summary>
    [DataContract]
    public class RemoteRecorder
    {
        #region Extended properties. Do not use any custom properties here.
        /// <summary>
        /// Non-serializable components of this model used internally.
        /// </summary>
        [DataMember]
        private RemoteRecorderExtendedProperties extendedProperties = new RemoteRecorderExtendedProperties();
        #endregion

        #region Regular expressions for different version checks
        /// <summary>
        /// Regular expression to match for a public API supported version
        /// </summary>
        public static Regex PublicRecorderVersionPattern { get; } = new Regex(@"^(?<vendor>\w+)\.(?<product>\w+).(?<major>\d+)\.(?<minor>\d+).(?<servicing>\d+)$");
        #endregion

        #region Constructor
        public RemoteRecorder()
        {
        }
        #endregion

        #region LINQ Generated Properties
        [DataMember]
        private string _machineSID;

        public string machineSID
        {
            [DebuggerStepThrough()]
            get { return _machineSID; }
            [DebuggerStepThrough()]
            set { _machineSID = value; }
        }

        [DataMember]
        private string _description;

        public string description
        {
            [DebuggerStepThrough()]
            get { return _description; }
            [DebuggerStepThrough()]
            set { _description = value; }
        }

        [DataMember]
        private RemoteRecorderState _LastKnownState;

        public RemoteRecorderState LastKnownState
        {
            [DebuggerStepThrough()]
            get { return _LastKnownState; }
            [DebuggerStepThrough()]
            set { _LastKnownState = value; }
        }

        [DataMember]
        private string _connectionID;

        public string connectionID
        {
            [DebuggerStepThrough()]
            get { return _connectionID; }
            [DebuggerStepThrough()]
            set { _connectionID = value; }
        }

        [DataMember]
        private long _diskFree;

        public long diskFree
        {
            [DebuggerStepThrough()]
            get { return _diskFree; }
            [DebuggerStepThrough()]
            set { _diskFree = value; }
        }

        [DataMember]
        private double? _LastCheckin;

        public double? LastCheckin
        {
            [DebuggerStepThrough()]
            get { return _LastCheckin; }
            [DebuggerStepThrough()]
            set { _LastCheckin = value; }
        }

        [DataMember]
        private Guid _PublicID;

        public Guid PublicID
        {
            [DebuggerStepThrough()]
            get { return _PublicID; }
            [DebuggerStepThrough()]
            set { _PublicID = value; }
        }

        [DataMember]
        private string _version;

        public string version
        {
            [DebuggerStepThrough()]
            get { return _version; }
            [DebuggerStepThrough()]
            set { _version = value; }
        }

        [DataMember]
        private string _ExternalId;

        public string ExternalId
        {
            [DebuggerStepThrough()]
            get { return _ExternalId; }
            [DebuggerStepThrough()]
            set { _ExternalId = value; }
        }

        [DataMember]
        private string _BuildVersion;

        public string BuildVersion
        {
            [DebuggerStepThrough()]
            get { return _BuildVersion; }
            [DebuggerStepThrough()]
            set { _BuildVersion = value; }
        }

        [DataMember]
        private uint _Capabilities;

        public uint Capabilities
        {
            [DebuggerStepThrough()]
            get { return _Capabilities; }
            [DebuggerStepThrough()]
            set { _Capabilities = value; }
        }

        [DataMember]
        private DateTimeOffset _CreationDate;

        public DateTimeOffset CreationDate
        {
            [DebuggerStepThrough()]
            get { return _CreationDate; }
            [DebuggerStepThrough()]
            set { _CreationDate = value; }
        }

        [DataMember]
        private DateTimeOffset _LastUserInteraction;

        public DateTimeOffset LastUserInteraction
        {
            [DebuggerStepThrough()]
            get { return _LastUserInteraction; }
            [DebuggerStepThrough()]
            set { _LastUserInteraction = value; }
        }

        [DataMember]
        private Guid _ScheduleVersion;

        public Guid ScheduleVersion
        {
            [DebuggerStepThrough()]
            get { return _ScheduleVersion; }
            [DebuggerStepThrough()]
            set { _ScheduleVersion = value; }
        }

        [DataMember]
        private RemoteRecorderSleepState _SleepState;

        public RemoteRecorderSleepState SleepState
        {
            [DebuggerStepThrough()]
            get { return _SleepState; }
            [DebuggerStepThrough()]
            set { _SleepState = value; }
        }

        [DataMember]
        private string _TimeZone;

        public string TimeZone
        {
            [DebuggerStepThrough()]
            get { return _TimeZone; }
            [DebuggerStepThrough()]
            set { _TimeZone = value; }
        }

        [DataMember]
        private string _MachineName;

        public string MachineName
        {
            [DebuggerStepThrough()]
            get { return _MachineName; }
            [DebuggerStepThrough()]
            set { _MachineName = value; }
        }

        [DataMember]
        private double _LastDowntimeNotification;

        public double LastDowntimeNotification
        {
            [DebuggerStepThrough()]
            get { return _LastDowntimeNotification; }
            [DebuggerStepThrough()]
            set { _LastDowntimeNotification = value; }
        }

        [DataMember]
        private double _LastPrimaryDowntimeNotification;

        public double LastPrimaryDowntimeNotification
        {
            [DebuggerStepThrough()]
            get { return _LastPrimaryDowntimeNotification; }
            [DebuggerStepThrough()]
            set { _LastPrimaryDowntimeNotification = value; }
        }

        [DataMember]
        private long? _SecurableId;

        public long? SecurableId
        {
            [DebuggerStepThrough()]
            get { return _SecurableId; }
            [DebuggerStepThrough()]
            set { _SecurableId = value; }
        }

        [DataMember]
        private Guid? _ClientKey;

        public Guid? ClientKey
        {
            [DebuggerStepThrough()]
            get { return _ClientKey; }
            [DebuggerStepThrough()]
            set { _ClientKey = value; }
        }

        [DataMember]
        private Guid? _SettingsVersion;

        public Guid? SettingsVersion
        {
            [DebuggerStepThrough()]
            get { return _SettingsVersion; }
            [DebuggerStepThrough()]
            set { _SettingsVersion = value; }
        }

        [DataMember]
        private DateTime? _LastDiskSpaceNotification;

        public DateTime? LastDiskSpaceNotification
        {
            [DebuggerStepThrough()]
            get
            {
                if (_LastDiskSpaceNotification.HasValue)
                {
                    if (_LastDiskSpaceNotification.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastDiskSpaceNotification = DateTime.SpecifyKind(_LastDiskSpaceNotification.Value, DateTimeKind.Utc);
                    }
                }
                return _LastDiskSpaceNotification;
            }
            [DebuggerStepThrough()]
            set
            {
                _LastDiskSpaceNotification = value;
                if (_LastDiskSpaceNotification.HasValue)
                {
                    if (_LastDiskSpaceNotification.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastDiskSpaceNotification = DateTime.SpecifyKind(_LastDiskSpaceNotification.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private long? _RegistrationKeyId;

        public long? RegistrationKeyId
        {
            [DebuggerStepThrough()]
            get { return _RegistrationKeyId; }
            [DebuggerStepThrough()]
            set { _RegistrationKeyId = value; }
        }

        [DataMember]
        private int? _RemoteRecorderLinkedSetId;

        public int? RemoteRecorderLinkedSetId
        {
            [DebuggerStepThrough()]
            get { return _RemoteRecorderLinkedSetId; }
            [DebuggerStepThrough()]
            set { _RemoteRecorderLinkedSetId = value; }
        }

        [DataMember]
        private bool? _LinkedRecorderIsPrimary;

        public bool? LinkedRecorderIsPrimary
        {
            [DebuggerStepThrough()]
            get { return _LinkedRecorderIsPrimary; }
            [DebuggerStepThrough()]
            set { _LinkedRecorderIsPrimary = value; }
        }

        [DataMember]
        private bool? _LiveMonitoringIsBlocked;

        public bool? LiveMonitoringIsBlocked
        {
            [DebuggerStepThrough()]
            get { return _LiveMonitoringIsBlocked; }
            [DebuggerStepThrough()]
            set { _LiveMonitoringIsBlocked = value; }
        }
        #endregion

        #region Extended Properties

        public RemoteRecorderExtendedProperties ExtendedProperties
        {
            [DebuggerStepThrough()]
            get { return this.extendedProperties; }
            [DebuggerStepThrough()]
            set { this.extendedProperties = value; }
        }

        #endregion

        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
            Justification = "Instantiated by fuse_core at runtime.")]
        public class RemoteRecorderExtendedProperties
        {
            public RemoteRecorderMediaSetting SiteMediaSettings { get; set; }

            public RemoteRecorderMediaSetting RemoteRecorderMediaSettings { get; set; }

            public Permission[] Permissions { get; set; }

            /// <summary>
            /// Used to tell whether a user has view information permission.
            /// </summary>
            public bool UserHasViewInformationPermission { get; set; }

            /// <summary>
            /// Used to tell whether a user has view preview permission.
            /// </summary>
            public bool UserHasViewPreviewPermission { get; set; }

            /// <summary>
            /// Session group that represents where the remote recorder is meant to upload current recording.
            /// </summary>
            public SessionGroup DefaultFolder { get; set; }

            /// <summary>
            /// Must use GetUsedDeviceIds to get VideoId and AudioId. For the latest recorders, it's the same as PrimaryVideoDeviceId and PrimaryAudioDeviceId in this class.
            /// For old devices, it's the first video device and first audio device.
            /// Verify what devices are used and update them in VideoId and AudioID in this class.
            /// </summary>
            public RemoteRecorderConfig RemoteRecorderConfig { get; set; }

            /// <summary>
            /// Remote recorder state of the remote recorder.
            /// </summary>
            public RemoteRecorderState State { get; set; }

            /// <summary>
            /// Array of <cref>DevicePreview</cref> objects which encapsulate RemoteRecorderDataModel preview information for this RemoteRecorder.
            /// </summary>
            public DevicePreview[] DevicePreviews { get; set; }

            /// <summary>
            /// Default time zone info from remote recorder settings copied in to this model.
            /// </summary>
            public TimeZoneInfo DefaultTimeZoneInfo { get; set; }

            /// <summary>
            /// You need this when setting default timezone. You need the settings
            /// to ensure that you still export the correct timezone info even if a recorder
            /// is not inheriting default timezone.
            /// </summary>
            public bool IsInheritingTimeZone { get; set; }

            /// <summary>
            /// Affiliation id for this remote recorder
            /// </summary>
            public int AffiliationID { get; set; }

            /// <summary>
            /// The audio device to be used when doing a primary recording.
            /// </summary>
            public string PrimaryAudioDeviceId { get; set; }

            /// <summary>
            /// The video device to be used when doing a primary recording.
            /// </summary>
            public string PrimaryVideoDeviceId { get; set; }

            /// <summary>
            /// All device configurations on this recorder.
            /// </summary>
            public RemoteRecorderDevice[] Devices { get; set; }

            /// <summary>
            /// The list of incompatible devices for live monitoring
            /// </summary>
            public string LiveMonitoringIncompatibleDevicesRegExp { get; set; }
        }

        /// <summary>
        /// Only these four states count as live enough to hand out device preview data. Any other
        /// state makes ConvertRecordableDeviceDescriptionToDevice return devices with no primary
        /// flags, no URLs and no preview time.
        /// </summary>
        public static bool GetIsRecordable(RemoteRecorderState state)
        {
            return state == RemoteRecorderState.WaitingToRecord
                || state == RemoteRecorderState.Recording
                || state == RemoteRecorderState.ManagementUpgrade
                || state == RemoteRecorderState.Processing;
        }

        /// <summary>
        /// Gets the preview information for a particular device on the remote recorder. Note that this method assumes
        /// DevicePreviews has already been set on this RemoteRecorder.
        /// </summary>
        /// <param name="deviceId">Device ID to get preview information for.</param>
        /// <returns>A DevicePreview containing information about a particular device on this RemoteRecorder.</returns>
        public DevicePreview GetDevicePreview(string deviceId)
        {
            // Throws if DevicePreviews is null, so it must be set before this is called. Returns
            // null when no preview matches the id. When ids repeat, the first match wins.
            return ExtendedProperties.DevicePreviews.FirstOrDefault(devicePreview => devicePreview.DeviceID == deviceId);
        }

        /// <summary>
        /// Constructs Devices from the given remote recorder config and remote recorder properties
        /// </summary>
        /// <param name="remoteRecorderConfig">The remote recorder config from which devices will be built</param>
        public void ConstructDevicesFromRemoteRecorderConfig(RemoteRecorderConfig remoteRecorderConfig)
        {

            // A null config leaves Devices and both primary ids untouched, keeping any earlier
            // values.
            if (remoteRecorderConfig != null)
            {
                // These ids are reported as the devices actually in use. Either one may be null or
                // empty, for example on an audio-only or video-only setup.
                remoteRecorderConfig.GetActuallyUsedDeviceIds(out string primaryVideoId, out string primaryAudioId);
                this.ExtendedProperties.PrimaryVideoDeviceId = primaryVideoId;
                this.ExtendedProperties.PrimaryAudioDeviceId = primaryAudioId;

                // Need to check if recorder failed to assign audio devices. Video and Audio must be recorded together.
                // Recorder can currently record audio-only devices, meaning an audio device may be selected when no video device was.
                // To be consistent with the recorder, when only a singleton video device is provided and selected as the primary video device,
                // we can also safely assume it records audio since the only option is the primary video device
                if (string.IsNullOrEmpty(primaryAudioId) && !string.IsNullOrEmpty(primaryVideoId) && remoteRecorderConfig.ConnectedDevices.First(d => d.DeviceID == primaryVideoId).ProvidesAudio)
                {
                    // Only the extended property is changed. The local primaryAudioId passed to
                    // the per-device conversion below is still empty, so no device is flagged as
                    // primary audio in that case.
                    this.ExtendedProperties.PrimaryAudioDeviceId = primaryVideoId;
                }

                // One entry per connected device, in config order. Preview URLs are only included
                // when the user has the view-preview permission.
                this.ExtendedProperties.Devices = remoteRecorderConfig.ConnectedDevices
                    .Select(device => this.ConvertRecordableDeviceDescriptionToDevice(device, this, remoteRecorderConfig, this.ExtendedProperties.State, this.ExtendedProperties.UserHasViewPreviewPermission, primaryVideoId, primaryAudioId))
                    .ToArray();
            }
        }

        /// <summary>
        /// Builds one device entry. Primary flags, preview URLs and the missing-data flag are
        /// filled only for recordable states; otherwise they keep the defaults set below.
        /// </summary>
        private RemoteRecorderDevice ConvertRecordableDeviceDescriptionToDevice(
            RecordableDeviceDescription device,
            RemoteRecorder remoteRecorder,
            RemoteRecorderConfig remoteRecorderConfig,
            RemoteRecorderState remoteRecorderState,
            bool includePreviewUrls,
            string primaryVideoId,
            string primaryAudioId)
        {
            string videoPreviewUrl = null;
            string audioPreviewUrl = null;
            DateTime? lastPreviewUpdateDateTime = null;
            bool missingData = false;
            DevicePreview devicePreview = null;
            bool isPrimaryAudioDevice = false;
            bool isPrimaryVideoDevice = false;
            // A device counts as selected for recording when it appears among the config's
            // available devices.
            bool isSelectedDevice = remoteRecorderConfig.GetAvailableDevices().Any(d => d.DeviceID == device.DeviceID);

            // Backend used to send us null values for the preview urls, if remote recorder was in a state other than one of those four (which I believe means it's dead).
            if (GetIsRecordable(remoteRecorderState))
            {
                isPrimaryVideoDevice = device.DeviceID == primaryVideoId;
                isPrimaryAudioDevice = device.DeviceID == primaryAudioId;

                // If this is a primary audio device and we used a primary video device to gather preview data (case of video-only device).
                // Use that video device's preview data. Don't bother if there is no primary video device at all (case of audio-only primary device).
                if (isPrimaryAudioDevice && !string.IsNullOrEmpty(primaryVideoId))
                {
                    devicePreview = remoteRecorder.GetDevicePreview(primaryVideoId);
                }
                else
                {
                    devicePreview = remoteRecorder.GetDevicePreview(device.DeviceID);
                }

                // Only set up preview strings when desired, the device is selected and there is a device preview for it.
                if (includePreviewUrls && isSelectedDevice && devicePreview != null)
                {
                    if (device.ProvidesVideo)
                    {
                        // A video device whose preview has no video format is flagged as missing
                        // data rather than given an empty URL.
                        if (devicePreview.VideoFormat != DeviceThumbnailFormat.None)
                        {
                            videoPreviewUrl = devicePreview.ExtendedProperties.VideoThumbnailUrl;
                        }
                        else
                        {
                            missingData = true;
                        }
                    }

                    // Audio URLs are only given to primary devices, so a secondary audio device
                    // never gets an audio preview URL.
                    if (isPrimaryAudioDevice || isPrimaryVideoDevice)
                    {
                        if (devicePreview.AudioFormat != DeviceThumbnailFormat.None)
                        {
                            audioPreviewUrl = devicePreview.ExtendedProperties.AudioThumbnailUrl;
                        }
                        else if (primaryAudioId != null)
                        {
                            // If the device preview has no audio data for a device selected as
                            // a primary audio or video device, we are missing the preview data for it.
                            // A missingData of true indicates that the recorder is in a Recording state, but has not yet reported
                            // the preview images for the selected device(s).
                            missingData = true;
                        }
                    }
                }

                if (devicePreview != null)
                {
                    // Uses the later of the video and audio update times, both in UTC seconds. For
                    // example, values 100 and 160 give the time for 160.
                    lastPreviewUpdateDateTime = TimeHelpers.UtcSecondsToDateTime(Math.Max(devicePreview.VideoLastUpdate, devicePreview.AudioLastUpdate));
                }
            }

            return new RemoteRecorderDevice()
            {
                DeviceId = device.DeviceID,
                Height = device.VideoHeight,
                Name = device.Name,
                Record = isSelectedDevice,
                Width = device.VideoWidth,
                Type = device.MediaType,
                AudioPreviewUrl = audioPreviewUrl,
                VideoPreviewUrl = videoPreviewUrl,
                LastPreviewUpdateDateTime = lastPreviewUpdateDateTime,
                MissingData = missingData,
                IsPrimaryAudioDevice = isPrimaryAudioDevice,
                IsPrimaryVideoDevice = isPrimaryVideoDevice,
            };
        }
    }
}
