/*
 * Converts remote recorder data between the public API models and the internal core models, and
 * packs and unpacks the ExtendedInfo strings stored on schedules and scheduled recordings. Each
 * serialize method writes a string-to-string dictionary under fixed keys, and the matching parse
 * method reads those same keys back, so key names must stay in step between the pairs. The parse
 * methods catch every exception, log it and return null, so callers get null both for bad input
 * and for a null deserialization result. GetInternalScheduledRecordings builds each internal
 * recording from GetRecordingMediaSettings, GetSerializedScheduledRecordingExtendedInfo and
 * GetInternalRemoteRecorderConfig, and GetScheduledRecordings goes back the other way through
 * ParseScheduledRecordingExtendedInfo. All members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using static Talmevel.Data.Public.Models.RemoteRecorder;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using Talmevel.LoggerLib;
using Talmevel.Log.Application;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Media;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// This class contains helper functions that are used by the RemoteRecorder service for trying to do
    /// type translation and deserialization.
    /// </summary>
    public class RemoteRecorderHelpers
    {
        /// <summary>
        /// Constant with message displayed to unauthenticated users
        /// </summary>
        public static readonly string UnauthenticatedUserMessage = "Recorder service was called by an unauthenticated user";

        /// <summary>
        /// Serialize information into ExtendedInfo for the Schedule object.
        /// </summary>
        /// <param name="pingIntervalSeconds"> Ping interval seconds </param>
        /// <param name="serverTimeInUtcFileSeconds"> The server time in UTC file seconds </param>
        /// <param name="useWmvPreviewKey">Whether or not we should upload the server's preview as a wmv file.</param>
        /// <param name="scheduleVersion">Guid which resembles the version of the recording schedule.</param>
        /// <returns> The serialized  ScheduleInfoExtendedInfo object </returns>
        public static string GetSerializedScheduleInfoExtendedInfo(int pingIntervalSeconds, double serverTimeInUtcFileSeconds, bool useWmvPreviewKey, Guid scheduleVersion)
        {
            // Values are written culture-invariant because ParseScheduleInfoExtendedInfo reads
            // them with NumberFormatInfo.InvariantInfo; a ping interval of 30 is stored as the
            // string "30" under "rrPingIntervalSeconds" and parsed back to 30.
            return TalmevelSerializer.StringSerialize(new Dictionary<string, string>
            {
                { "rrPingIntervalSeconds", pingIntervalSeconds.ToCultureInvariantString() },
                { "rrServerTime", serverTimeInUtcFileSeconds.ToCultureInvariantString() },
                { "rrUseWmvPreview", useWmvPreviewKey.ToCultureInvariantString() },
                { "rrScheduleVersion", scheduleVersion.ToCultureInvariantString() },
            });
        }

        /// <summary>
        /// Parse the ExtendedInfo of the Schedule object.
        /// </summary>
        /// <param name="extendedInfo"> The ExtendedInfo field of the of the Schedule object </param>
        /// <returns> The parser Client SchduleExtendedInfo object </returns>
        public static ScheduleInfoExtendedInfo ParseScheduleInfoExtendedInfo(string extendedInfo)
        {
            // The argument check sits before the try block, so whatever it does with a null or
            // blank string is not caught and logged by the handler below.
            ChkArg.IsTrue(!string.IsNullOrWhiteSpace(extendedInfo), "extendedInfo");
            ScheduleInfoExtendedInfo scheduleExtendedInfo = null;
            try
            {
                // The outer result stays null when the deserializer returns null, and the method
                // returns null without logging anything.
                var extendedInfoDictionary = TalmevelSerializer.Deserialize<Dictionary<string, string>>(extendedInfo);
                if (extendedInfoDictionary != null)
                {
                    // All four keys are required, and the Dictionary indexer throws
                    // KeyNotFoundException when one is missing. The object initializer assigns the
                    // local only after every property is set, so any missing key or malformed
                    // value leaves the result null rather than partly filled.
                    scheduleExtendedInfo = new ScheduleInfoExtendedInfo
                    {
                        PingIntervalsSeconds = int.Parse(extendedInfoDictionary["rrPingIntervalSeconds"],NumberFormatInfo.InvariantInfo),
                        ServerTimeInUtcFileSeconds = double.Parse(extendedInfoDictionary["rrServerTime"], NumberFormatInfo.InvariantInfo),
                        UseWmvPreviewKey = bool.Parse(extendedInfoDictionary["rrUseWmvPreview"]),
                        ScheduleVersion = Guid.Parse(extendedInfoDictionary["rrScheduleVersion"]),
                    };
                }
            }
            catch (Exception exc)
            {
                // Deserialization, missing-key and parse errors all end here, and the method falls
                // through to return null.
                Logger.LogSafe(EventDefinition.RemoteRecorder_ParseClientExtendedInfoFailed, exc);
            }

            // Null means the string could not be read; there is no partial result.
            return scheduleExtendedInfo;
        }

        /// <summary>
        /// Serialize information into ExtendedInfo for the ScheduledRecording object.
        /// </summary>
        /// <param name="recordingMediaSettings">The recording media settings.</param>
        /// <param name="scheduledRecordingPublicId">The scheduled recording public id.</param>
        /// <param name="deliveryPublicId">The delivery public identifier (if it exists).</param>
        /// <returns>The serialized ScheduleExtendedInfo object.</returns>
        public static string GetSerializedScheduledRecordingExtendedInfo(RecordingMediaSettings recordingMediaSettings, Guid scheduledRecordingPublicId, Guid? deliveryPublicId)
        {

            // When deliveryPublicId is null, the "srDeliveryId" key is still written, with a null
            // value, which the parser reads as Guid.Empty.
            var extendedInfoDictionary = new Dictionary<string, string>
            {
                { "srPublicId", scheduledRecordingPublicId.ToString("d") },
                { "srDeliveryId", deliveryPublicId != null ? deliveryPublicId.ToString() : null }
            };

            // The media settings are serialized on their own and stored as a string inside the
            // outer dictionary, so reading them back takes two deserializations. When there are no
            // settings the key is left out, and ParseMediaSettings then yields null MediaSettings.
            if (recordingMediaSettings != null)
            {
                extendedInfoDictionary.Add("srMediaSettings", TalmevelSerializer.StringSerialize(recordingMediaSettings));
            }
			return TalmevelSerializer.StringSerialize(extendedInfoDictionary);
        }

        /// <summary>
        /// Parse the ExtendedInfo of the ScheduleRecording object.
        /// </summary>
        /// <param name="extendedInfo"> The ExtendedInfo field of the of the Schedule object </param>
        /// <returns> The parsed SimpleRecordingExtendedInfo object </returns>
        public static SimpleRecordingExtendedInfo ParseScheduledRecordingExtendedInfo(string extendedInfo)
        {
            // As in the schedule parser, this check runs outside the try, so its outcome is not
            // turned into a logged null result.
            ChkArg.IsTrue(!string.IsNullOrWhiteSpace(extendedInfo), "extendedInfo");
            SimpleRecordingExtendedInfo scheduledRecordingExtendedInfo = null;
            try
            {
                // A null dictionary from the deserializer produces a null result without any log
                // entry.
                var extendedInfoDictionary = TalmevelSerializer.Deserialize<Dictionary<string, string>>(extendedInfo);
                if (extendedInfoDictionary != null)
                {
                    // MediaSettings is parsed first, and ParseMediaSettings swallows its own
                    // errors, so broken media settings give null MediaSettings while the rest
                    // still parses. A missing or malformed "srPublicId" throws, which makes the
                    // whole result null. DeliveryId falls back to Guid.Empty when its key is
                    // absent or its value is null.
                    scheduledRecordingExtendedInfo = new SimpleRecordingExtendedInfo()
                    {
                        MediaSettings = ParseMediaSettings(extendedInfoDictionary),
                        PublicId = Guid.Parse(extendedInfoDictionary["srPublicId"]),
                        DeliveryId = extendedInfoDictionary.ContainsKey("srDeliveryId") && extendedInfoDictionary["srDeliveryId"] != null ? Guid.Parse(extendedInfoDictionary["srDeliveryId"]) : Guid.Empty
                    };
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged and the method returns null, so callers must handle a null
                // result.
                Logger.LogSafe(EventDefinition.RemoteRecorder_ParseClientExtendedInfoFailed, exc);
            }

            return scheduledRecordingExtendedInfo;
        }

        /// <summary>
        /// Maps a <see cref="RemoteRecorderHeartbeatData.Device.DeviceType"/> to a <see cref="DeviceMediaType"/>.
        /// </summary>
        /// <param name="deviceType">The <see cref="RemoteRecorderHeartbeatData.Device.DeviceType"/> to map.</param>
        public static DeviceMediaType MapDeviceTypeToDeviceMediaType(RemoteRecorderHeartbeatData.Device.DeviceType deviceType)
        {
            // The mapping is one-to-one between the same-named members, and
            // MapDeviceMediaTypeToDeviceType is its inverse. Any other value, such as an integer
            // cast to the enum, reaches the default branch and throws ArgumentException.
            switch (deviceType)
            {
                case RemoteRecorderHeartbeatData.Device.DeviceType.Audio:
                    return DeviceMediaType.Audio;
                case RemoteRecorderHeartbeatData.Device.DeviceType.Camera:
                    return DeviceMediaType.Camera;
                case RemoteRecorderHeartbeatData.Device.DeviceType.Slide:
                    return DeviceMediaType.Slide;
                case RemoteRecorderHeartbeatData.Device.DeviceType.Unknown:
                    return DeviceMediaType.Unknown;
                default:
                    throw new ArgumentException(string.Format("Unsupported device type \"{0}\" provided", deviceType.ToString()));
            }
        }

        /// <summary>
        /// Maps a <see cref="DeviceMediaType"/> to a <see cref="RemoteRecorderHeartbeatData.Device.DeviceType"/>.
        /// </summary>
        /// <param name="deviceType">The <see cref="DeviceMediaType"/> to map.</param>
        public static RemoteRecorderHeartbeatData.Device.DeviceType MapDeviceMediaTypeToDeviceType(DeviceMediaType deviceType)
        {
            // This is the inverse of MapDeviceTypeToDeviceMediaType. An unlisted value throws
            // ArgumentException rather than mapping to Unknown.
            switch (deviceType)
            {
                case DeviceMediaType.Audio:
                    return RemoteRecorderHeartbeatData.Device.DeviceType.Audio;
                case DeviceMediaType.Camera:
                    return RemoteRecorderHeartbeatData.Device.DeviceType.Camera;
                case DeviceMediaType.Slide:
                    return RemoteRecorderHeartbeatData.Device.DeviceType.Slide;
                case DeviceMediaType.Unknown:
                    return RemoteRecorderHeartbeatData.Device.DeviceType.Unknown;
                default:
                    throw new ArgumentException(string.Format("Unsupported device type \"{0}\" provided", deviceType.ToString()));
            }
        }

        /// <summary>
        /// Converts a remote recorder configuration from core to public.
        /// </summary>
        /// <param name="coreRemoteRecorderConfig">The core remote recorder configuration.</param>
        public static RemoteRecorderConfiguration GetRemoteRecorderConfiguration(RemoteRecorderConfig coreRemoteRecorderConfig)
        {
            // A null core configuration gives a null public configuration.
            RemoteRecorderConfiguration remoteRecorderConfiguration = null;

            if (coreRemoteRecorderConfig != null)
            {
                // Devices are reduced to their DeviceID strings, and a missing primary device
                // becomes a null ID through the null-conditional operator. EnabledDevices becomes
                // DevicesToCapture and HighlightCursor becomes HighlightMouseCursor, which is the
                // reverse of the naming used in GetInternalRemoteRecorderConfig.
                remoteRecorderConfiguration = new RemoteRecorderConfiguration
                {
                    PrimaryVideoDevice = coreRemoteRecorderConfig.PrimaryVideoDevice?.DeviceID,
                    PrimaryAudioDevice = coreRemoteRecorderConfig.PrimaryAudioDevice?.DeviceID,
                    DevicesToCapture = coreRemoteRecorderConfig.EnabledDevices.Select(d => d.DeviceID).ToArray(),
                    DevicesToIgnore = coreRemoteRecorderConfig.DevicesToIgnore.Select(d => d.DeviceID).ToArray(),
                    HighlightMouseCursor = coreRemoteRecorderConfig.HighlightCursor,
                    CaptureScreen = coreRemoteRecorderConfig.CaptureScreen,
                    CaptureSlides = coreRemoteRecorderConfig.CaptureSlides,
                    CaptureSystemAudio = coreRemoteRecorderConfig.CaptureSystemAudio
                };
            }

            return remoteRecorderConfiguration;
        }

        /// <summary>
        /// Converts a remote recorder configuration from public to core.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="deviceList">The device list.</param>
        public static RemoteRecorderConfig GetInternalRemoteRecorderConfig(RemoteRecorderConfiguration configuration, IEnumerable<RecordableDeviceDescription> deviceList)
        {
            // A null public configuration gives a null core configuration, whatever the device
            // list holds.
            RemoteRecorderConfig remoteRecorderConfig = null;

            if (configuration != null)
            {
                // Device IDs from the configuration are resolved against this list. IDs with no
                // matching device are dropped without notice, and FirstOrDefault gives a null
                // primary device when nothing matches. If the list holds duplicate IDs, the first
                // match becomes the primary device, and every match goes into the capture and
                // ignore lists.
                if (deviceList != null)
                {
                    remoteRecorderConfig = new RemoteRecorderConfig
                    {
                        ConnectedDevices = deviceList.ToList(),
                        PrimaryVideoDevice = deviceList.FirstOrDefault(device => device.DeviceID == configuration.PrimaryVideoDevice),
                        PrimaryAudioDevice = deviceList.FirstOrDefault(device => device.DeviceID == configuration.PrimaryAudioDevice),
                        DevicesToIgnore = deviceList.Where(device => configuration.DevicesToIgnore.Contains(device.DeviceID)).ToList(),
                        EnabledDevices = deviceList.Where(device => configuration.DevicesToCapture.Contains(device.DeviceID)).ToList(),
                        CaptureSlides = configuration.CaptureSlides,
                        CaptureScreen = configuration.CaptureScreen,
                        HighlightCursor = configuration.HighlightMouseCursor,
                        CaptureSystemAudio = configuration.CaptureSystemAudio
                    };
                }
                else
                {
                    // With no device list, every device choice in the configuration is discarded
                    // and only the four capture flags carry over. Empty lists are used instead of
                    // null ones, so later code can enumerate them.
                    remoteRecorderConfig = new RemoteRecorderConfig
                    {
                        ConnectedDevices = new List<RecordableDeviceDescription>(),
                        PrimaryVideoDevice = null,
                        PrimaryAudioDevice = null,
                        DevicesToIgnore = new List<RecordableDeviceDescription>(),
                        EnabledDevices = new List<RecordableDeviceDescription>(),
                        CaptureSlides = configuration.CaptureSlides,
                        CaptureScreen = configuration.CaptureScreen,
                        HighlightCursor = configuration.HighlightMouseCursor,
                        CaptureSystemAudio = configuration.CaptureSystemAudio
                    };
                }
            }

            // The result is null only when the configuration was null.
            return remoteRecorderConfig;
        }

        /// <summary>
        /// Converts a list of remote recorder scheduled recordings from public to core.
        /// </summary>
        /// <param name="remoteRecorderSchedule">The remote recorder's schedule.</param>
        /// <param name="devices">The recorder's device list.</param>
        public static List<SimpleScheduledRecordingEx> GetInternalScheduledRecordings(RemoteRecorderSchedule remoteRecorderSchedule, IEnumerable<RecordableDeviceDescription> devices)
        {
            // The schedule and the device list are both required. The device list is passed to
            // every recording's configuration conversion.
            ChkArg.IsNotNull(remoteRecorderSchedule, nameof(remoteRecorderSchedule));
            ChkArg.IsNotNull(devices, nameof(devices));

            List<SimpleScheduledRecordingEx> simpleScheduledRecordings = new List<SimpleScheduledRecordingEx>();

            // Each public recording yields exactly one internal entry, in the same order.
            foreach (var remoteRecorderScheduledRecording in remoteRecorderSchedule.Recordings)
            {
                // Both quality settings must be non-null for GetRecordingMediaSettings, and Id
                // must have a value, because .Value on an empty nullable throws
                // InvalidOperationException. The public SessionId is what gets stored under
                // "srDeliveryId".
                string serializedScheduledRecordingExtendedInfo = GetSerializedScheduledRecordingExtendedInfo(
                    GetRecordingMediaSettings(remoteRecorderScheduledRecording.PrimaryQualitySettings, remoteRecorderScheduledRecording.SecondaryQualitySettings),
                    remoteRecorderScheduledRecording.Id.Value,
                    remoteRecorderScheduledRecording.SessionId);
                // A recording without a Configuration gets a null RemoteRecorderConfig.
                RemoteRecorderConfig remoteRecorderConfig = GetInternalRemoteRecorderConfig(remoteRecorderScheduledRecording.Configuration, devices);

                // InternalSessionId must also have a value, or .Value throws and the whole
                // conversion stops with no partial list returned.
                simpleScheduledRecordings.Add(new SimpleScheduledRecordingEx()
                {
                    EndTime = remoteRecorderScheduledRecording.EndTime,
                    ExtendedInfo = serializedScheduledRecordingExtendedInfo,
                    FolderID = remoteRecorderScheduledRecording.FolderId,
                    FolderName = remoteRecorderScheduledRecording.FolderName,
                    IsBroadcast = remoteRecorderScheduledRecording.IsBroadcast,
                    LongName = remoteRecorderScheduledRecording.SessionName,
                    RemoteRecorderConfig = remoteRecorderConfig,
                    SessionID = remoteRecorderScheduledRecording.InternalSessionId.Value,
                    StartTime = remoteRecorderScheduledRecording.StartTime,
                    SuppressPrimary = remoteRecorderScheduledRecording.SuppressPrimaryDevices,
                    SuppressSecondary = remoteRecorderScheduledRecording.SuppressSecondaryDevices,
                    UserID = remoteRecorderScheduledRecording.UserId
                });
            }

            // The returned list is new, and entries for an empty schedule leave it empty.
            return simpleScheduledRecordings;
        }

        /// <summary>
        /// Converts a list of remote recorder scheduled recordings from Internal to Public.
        /// </summary>
        /// <param name="simpleScheduledRecordings">List of scheduled recordings.</param>
        public static IEnumerable<RemoteRecorderSchedule.RemoteRecorderScheduledRecording> GetScheduledRecordings(IEnumerable<SimpleScheduledRecordingEx> simpleScheduledRecordings)
        {
            // Only the sequence itself is checked, not the items inside it.
            ChkArg.IsNotNull(simpleScheduledRecordings, nameof(simpleScheduledRecordings));

            // The entries go into a concrete list, so the caller gets fully converted results
            // rather than a lazy query.
            List<RemoteRecorderSchedule.RemoteRecorderScheduledRecording> scheduledRecordings = new List<RemoteRecorderSchedule.RemoteRecorderScheduledRecording>();
            
            foreach (var simpleScheduledRecording in simpleScheduledRecordings)
            {
                SimpleRecordingExtendedInfo simpleRecordingExtendedInfo = null;
                // Blank ExtendedInfo is skipped instead of sent to the parser, whose argument
                // check would otherwise reject it. Either way a missing or unparsable value leaves
                // Id null.
                if (!string.IsNullOrWhiteSpace(simpleScheduledRecording.ExtendedInfo))
                {
                    simpleRecordingExtendedInfo = ParseScheduledRecordingExtendedInfo(simpleScheduledRecording.ExtendedInfo);
                }
                
                // Only these fields are copied back. Configuration, quality settings and the
                // session id kept under "srDeliveryId" are not restored, so a round trip through
                // GetInternalScheduledRecordings and this method loses them.
                scheduledRecordings.Add(new RemoteRecorderSchedule.RemoteRecorderScheduledRecording()
                {
                    EndTime = simpleScheduledRecording.EndTime,
                    FolderId = simpleScheduledRecording.FolderID,
                    FolderName = simpleScheduledRecording.FolderName,
                    Id = simpleRecordingExtendedInfo?.PublicId,
                    IsBroadcast = simpleScheduledRecording.IsBroadcast,
                    SessionName = simpleScheduledRecording.LongName,
                    StartTime = simpleScheduledRecording.StartTime,
                    SuppressPrimaryDevices = simpleScheduledRecording.SuppressPrimary,
                    SuppressSecondaryDevices = simpleScheduledRecording.SuppressSecondary,
                    UserId = simpleScheduledRecording.UserID,
                    InternalSessionId = simpleScheduledRecording.SessionID
                });
            }
            // Entries keep the input order, one for each internal recording.
            return scheduledRecordings;
        }

        /// <summary>
        /// Converts primary and secondary quality settings to Recording Media Settings.
        /// </summary>
        /// <param name="primaryQualitySettings">The quality settings passed from the recorder.</param>
        /// <param name="secondaryQualitySettings">The quality settings passed from the recorder.</param>
        public static RecordingMediaSettings GetRecordingMediaSettings(QualitySettings primaryQualitySettings, QualitySettings secondaryQualitySettings)
        {
            // Both settings objects are required, because each field is read directly below.
            ChkArg.IsNotNull(primaryQualitySettings, nameof(primaryQualitySettings));
            ChkArg.IsNotNull(secondaryQualitySettings, nameof(secondaryQualitySettings));
            
            // Each field is copied one-to-one, with MultipleBitrateCount becoming MBRCount.
            // MediaFileType is always set to Other, whatever the input.
            return new RecordingMediaSettings()
            {
                PrimaryQualitySettings = new RecordingQualitySettings()
                {
                    AudioBitrate = primaryQualitySettings.AudioBitrate,
                    Framerate = primaryQualitySettings.Framerate,
                    PixelCount = primaryQualitySettings.PixelCount,
                    VideoBitrate = primaryQualitySettings.VideoBitrate,
                    MBRCount = primaryQualitySettings.MultipleBitrateCount
                },
                SecondaryQualitySettings = new RecordingQualitySettings()
                {
                    AudioBitrate = secondaryQualitySettings.AudioBitrate,
                    Framerate = secondaryQualitySettings.Framerate,
                    PixelCount = secondaryQualitySettings.PixelCount,
                    VideoBitrate = secondaryQualitySettings.VideoBitrate,
                    MBRCount = secondaryQualitySettings.MultipleBitrateCount
                },
                MediaFileType = MediaFileType.Other
            };
        }

        /// <summary>
        /// Parse the media settings.
        /// </summary>
        /// <param name="settings"> The Media settings part of the Extended Info dictionary </param>
        /// <returns> The parsed RecordingMediaSettings </returns>
        private static RecordingMediaSettings ParseMediaSettings(IDictionary<string, string> settings)
        {
            // Null is the result both when the key is absent and when its value cannot be
            // deserialized.
            RecordingMediaSettings mediaSettings = null;

            try
            {
                // An absent "srMediaSettings" key is normal, because the serializer leaves it out
                // when there are no settings, so it is not logged.
                if (settings.ContainsKey("srMediaSettings"))
                {
                    mediaSettings = TalmevelSerializer.Deserialize<RecordingMediaSettings>(settings["srMediaSettings"]);
                }
            }
            catch (Exception exc)
            {
                // The failure is logged here rather than passed up, so
                // ParseScheduledRecordingExtendedInfo still returns the public and delivery ids.
                Logger.LogSafe(EventDefinition.RemoteRecorder_ParseMediaSettingsFailed, exc);
            }

            // The caller stores this value, null or not, directly as
            // SimpleRecordingExtendedInfo.MediaSettings.
            return mediaSettings;
        }
    }
}
