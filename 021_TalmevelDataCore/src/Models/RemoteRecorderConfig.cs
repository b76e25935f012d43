using Talmevel.Media;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Config used to represent recorder configuration data.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public class RemoteRecorderConfig
    {
        /// <summary>
        /// All connected video and audio sources.
        /// </summary>
        [DataMember]
        public List<RecordableDeviceDescription> ConnectedDevices { get; set; }

        /// <summary>
        /// Primary video device (or null).
        /// </summary>
        [DataMember]
        public RecordableDeviceDescription PrimaryVideoDevice { get; set; }

        /// <summary>
        /// Primary audio device (or null).
        /// </summary>
        [DataMember]
        public RecordableDeviceDescription PrimaryAudioDevice { get; set; }

        /// <summary>
        /// Devices to explicitly ignore.
        /// </summary>
        [DataMember]
        public List<RecordableDeviceDescription> DevicesToIgnore { get; set; }

        /// <summary>
        /// Enabled video and audio devices.
        /// </summary>
        [DataMember]
        public List<RecordableDeviceDescription> EnabledDevices { get; set; }

        /// <summary>
        /// Capture slides boolean state.
        /// </summary>
        [DataMember]
        public bool CaptureSlides { get; set; }

        /// <summary>
        /// Capture screen boolean state.
        /// </summary>
        [DataMember]
        public bool CaptureScreen { get; set; }

        /// <summary>
        /// Capture system audio boolean state.
        /// </summary>
        [DataMember]
        public bool CaptureSystemAudio { get; set; }

        /// <summary>
        /// Highlight cursor boolean state.
        /// </summary>
        [DataMember]
        public bool HighlightCursor { get; set; }

        /// <summary>
        /// Enables device and removes device from devices to ignore.
        /// </summary>
        /// <param name="device"></param>
        public void EnableDevice(RecordableDeviceDescription device)
        {
            // A null device is ignored, leaving both lists untouched.
            if (device == null)
            {
                return;
            }

            // EnabledDevices is created lazily; DevicesToIgnore is not, so it must be non-null
            // before this call.
            if (EnabledDevices == null)
            {
                EnabledDevices = new List<RecordableDeviceDescription>();
            }

            // Removal matches on DeviceID, so every ignored entry with that id goes, even if other
            // fields differ.
            DevicesToIgnore.RemoveAll(d =>
            {
                return d.DeviceID == device.DeviceID;
            });

            // ContainsDevice keeps the enabled list free of duplicates when a device is enabled
            // twice.
            if (!EnabledDevices.ContainsDevice(device))
            {
                EnabledDevices.Add(device);
            }
        }

        /// <summary>
        /// Disables device and removes from enabled devices.
        /// </summary>
        /// <param name="device"></param>
        public void DisableDevice(RecordableDeviceDescription device)
        {
            if (device == null)
            {
                return;
            }

            if (EnabledDevices == null)
            {
                EnabledDevices = new List<RecordableDeviceDescription>();
            }

            // Mirror of EnableDevice: the device moves to the ignore list without being
            // duplicated, then every enabled entry with its id is dropped.
            if (!DevicesToIgnore.ContainsDevice(device))
            {
                DevicesToIgnore.Add(device);
            }
            EnabledDevices.RemoveAll(d =>
            {
                return d.DeviceID == device.DeviceID;
            });
        }

        /// <summary>
        /// Blanket disables all devices.
        /// </summary>
        /// <param name="devices"></param>
        public void DisableDevices(IEnumerable<RecordableDeviceDescription> devices)
        {
            // Each device goes through DisableDevice, so nulls in the sequence are skipped; a null
            // sequence throws.
            foreach (var device in devices)
            {
                DisableDevice(device);
            }
        }

        /// <summary>
        /// If primary device is null, select an appropriate device to use via AutoSelect.
        /// </summary>
        public void GetActuallyUsedDevices(out RecordableDeviceDescription videoDeviceBeingUsed, out RecordableDeviceDescription audioDeviceBeingUsed)
        {
            // Both outputs start null, so a primary device that is no longer available is treated
            // as unset.
            videoDeviceBeingUsed = null;
            audioDeviceBeingUsed = null;

            var availableDevices = GetAvailableDevices();

            if (PrimaryVideoDevice != null)
            {
                // A configured primary counts only if it is still connected and not ignored,
                // matched by DeviceID.
                videoDeviceBeingUsed = availableDevices.FirstOrDefault(d => d.DeviceID == PrimaryVideoDevice.DeviceID);
            }

            if (PrimaryAudioDevice != null)
            {
                audioDeviceBeingUsed = availableDevices.FirstOrDefault(d => d.DeviceID == PrimaryAudioDevice.DeviceID);
            }

            // AutoSelect runs only when no audio source was found; it may also fill a still-null
            // video device through ref.
            if (audioDeviceBeingUsed == null)
            {
                if (RecordableDeviceDescription.AutoSelect(availableDevices, ref videoDeviceBeingUsed,
                    ref audioDeviceBeingUsed))
                {
                    // When AutoSelect succeeds without choosing audio, the video device is reused
                    // as the audio source, for a camera with a built-in microphone.
                    audioDeviceBeingUsed = audioDeviceBeingUsed == null ? videoDeviceBeingUsed : audioDeviceBeingUsed;
                }
            }
        }

        /// <summary>
        /// Allows users to call get actually used devices and just receive device ids
        /// </summary>
        /// <param name="primaryVideoId"></param>
        /// <param name="primaryAudioId"></param>
        public void GetActuallyUsedDeviceIds(out string primaryVideoId, out string primaryAudioId)
        {
            RecordableDeviceDescription primaryVideo;
            RecordableDeviceDescription primaryAudio;
            GetActuallyUsedDevices(out primaryVideo, out primaryAudio);
            // Ids are null when no device of that kind is in use.
            primaryVideoId = primaryVideo?.DeviceID;
            primaryAudioId = primaryAudio?.DeviceID;
        }

        /// <summary>
        /// Returns true if the primary video device is chosen by our AutoSelect method.
        /// </summary>
        /// <param name="connectedPrimaryVideo"></param>
        /// <returns></returns>
        public bool IsPrimaryVideoAutoSelected(RecordableDeviceDescription connectedPrimaryVideo)
        {
            // True when a device is in use but is not the configured primary, including when no
            // primary is configured.
            return connectedPrimaryVideo != null &&
                   (this.PrimaryVideoDevice == null || this.PrimaryVideoDevice.DeviceID != connectedPrimaryVideo.DeviceID);
        }

        /// <summary>
        /// Returns true if the primary audio device is chosen by our AutoSelect method.
        /// </summary>
        /// <param name="connectedPrimaryAudio"></param>
        /// <param name="connectedPrimaryVideo"></param>
        /// <returns></returns>
        public bool IsPrimaryAudioAutoSelected(RecordableDeviceDescription connectedPrimaryAudio, RecordableDeviceDescription connectedPrimaryVideo)
        {
            // Case where the video device also supplies the audio: audio counts as auto-selected
            // if the video was, or if the configured audio primary differs.
            if (connectedPrimaryVideo != null && 
                connectedPrimaryAudio != null && 
                connectedPrimaryVideo.ProvidesAudio && 
                connectedPrimaryVideo.DeviceID == connectedPrimaryAudio.DeviceID)
            {
                return
                    IsPrimaryVideoAutoSelected(connectedPrimaryVideo) ||
                    (
                        this.PrimaryAudioDevice != null && 
                        this.PrimaryAudioDevice.DeviceID != connectedPrimaryAudio.DeviceID
                   );
            }
            else
            {
                // Otherwise the same rule as video: a device is in use but is not the configured
                // audio primary.
                return connectedPrimaryAudio != null && 
                    (
                        this.PrimaryAudioDevice == null ||
                        this.PrimaryAudioDevice.DeviceID != connectedPrimaryAudio.DeviceID
                   );
            }
        }

        /// <summary>
        /// Filters out all devices that are in the devices to ignore.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<RecordableDeviceDescription> GetAvailableDevices()
        {
            // The query is deferred, so it reflects list changes made before enumeration. Both
            // lists must be non-null.
            return ConnectedDevices.Where(d => !DevicesToIgnore.ContainsDevice(d));
        }

        /// <summary>
        /// Ensures that all currently connected devices are enabled to record.
        /// Returns true if the enabled devices list is updated false otherwise.
        /// </summary>
        public bool UpdateEnabledDevices()
        {
            bool updatedDevices = false;

            if (this.EnabledDevices == null)
            {
                this.EnabledDevices = new List<RecordableDeviceDescription>();
                updatedDevices = true;
            }

            // ToArray takes a snapshot before EnabledDevices is changed inside the loop.
            foreach (RecordableDeviceDescription device in this.GetAvailableDevices().ToArray())
            {
                if (!this.EnabledDevices.ContainsDevice(device))
                {
                    this.EnabledDevices.Add(device);
                    updatedDevices = true;
                }
            }

            // Also true when only the empty list was created, even if no device was added.
            return updatedDevices;
        }

        /// <summary>
        /// Returns true if we will capture audio during a recording.
        /// </summary>
        /// <returns></returns>
        public bool HasPrimaryAudioSource()
        {
            RecordableDeviceDescription primaryVideo, primaryAudio;

            this.GetActuallyUsedDevices(out primaryVideo, out primaryAudio);

            return primaryAudio != null;
        }

        /// <summary>
        /// Returns true if primary audio source is currently not known to be problematic for monitoring.
        /// </summary>
        /// <param name="incompatibleDevicesRegex"></param>
        /// <returns></returns>
        public bool IsPrimaryAudioSupportingMonitoring(string incompatibleDevicesRegex)
        {
            RecordableDeviceDescription primaryVideo, primaryAudio;

            this.GetActuallyUsedDevices(out primaryVideo, out primaryAudio);

            if (primaryAudio == null)
            {
                return false;
            }
            else
            {
                // The pattern is matched against the device name; a null name or pattern throws.
                var match = Regex.Match(primaryAudio.Name, incompatibleDevicesRegex);
                return !match.Success;
            }
        }
    }
}
