using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Media;

namespace Talmevel.Data
{
    [DataContract]
    public class RemoteRecorderConfig
    {
        [DataMember]
        public List<RecordableDeviceDescription> ConnectedDevices { get; set; }

        [DataMember]
        public RecordableDeviceDescription PrimaryVideoDevice { get; set; }

        [DataMember]
        public RecordableDeviceDescription PrimaryAudioDevice { get; set; }

        [DataMember]
        public List<RecordableDeviceDescription> DevicesToIgnore { get; set; }

        [DataMember]
        public bool CaptureSlides { get; set; }

        [DataMember]
        public bool CaptureScreen { get; set; }

        [DataMember]
        public bool CaptureSystemAudio { get; set; }

        [DataMember]
        public bool HighlightCursor { get; set; }

        /// <summary>
        /// Returns the video/audio device this instance is going to use while recording.
        /// Takes into account all factors (ie do we already know this device, if not can we figure it out, preferences, failovers, etc.)
        /// </summary>
        /// <param name="videoDeviceBeingUsed">The info of the video device this instance is going to use, if there is one.
        ///                                   If null then video is not being captured.</param>
        /// <param name="audioDeviceBeingUsed">The info of the audio device this instance is going to use, if there is one.
        ///                                   If null then audio is not being captured.</param>
        public void GetActuallyUsedDevices(out RecordableDeviceDescription videoDeviceBeingUsed, out RecordableDeviceDescription audioDeviceBeingUsed)
        {
            videoDeviceBeingUsed = null;
            audioDeviceBeingUsed = null;

            // Devices listed in DevicesToIgnore are dropped before any matching, so an ignored
            // device is never chosen even when it is the set primary device.
            var connectedDevices = GetAvailableDevices();

            // first use the exact device if that's set and it's connected
            if (PrimaryVideoDevice != null)
            {
                // A set primary device that is not currently connected leaves the slot null, which
                // lets auto-selection fill it below.
                videoDeviceBeingUsed = connectedDevices.FirstOrDefault(d => d.DeviceID == PrimaryVideoDevice.DeviceID);
            }
            if (PrimaryAudioDevice != null)
            {
                audioDeviceBeingUsed = connectedDevices.FirstOrDefault(d => d.DeviceID == PrimaryAudioDevice.DeviceID);
            }

            // if we couldn't find an exact device, try and auto-select with the info we have
            if (audioDeviceBeingUsed == null && RecordableDeviceDescription.AutoSelect(connectedDevices, ref videoDeviceBeingUsed, ref audioDeviceBeingUsed))
            {
                // When auto-selection leaves audio empty, the video device stands in as the audio
                // source.
                audioDeviceBeingUsed = audioDeviceBeingUsed ?? videoDeviceBeingUsed;
            }
        }

        public void GetActuallyUsedDeviceIds(out string primaryVideoId, out string primaryAudioId)
        {
            RecordableDeviceDescription primaryVideo, primaryAudio;
            GetActuallyUsedDevices(out primaryVideo, out primaryAudio);
            primaryVideoId = primaryVideo == null ? null : primaryVideo.DeviceID;
            primaryAudioId = primaryAudio == null ? null : primaryAudio.DeviceID;
        }


        // The following two functions figure out whether we auto-selected the device. We want to display this in the UI
        public bool IsPrimaryVideoAutoSelected(RecordableDeviceDescription connectedPrimaryVideo)
        {
            // A device counts as auto-selected when none was set or the one in use differs from
            // the set primary device; a null device is never auto-selected.
            return connectedPrimaryVideo != null && (PrimaryVideoDevice == null || PrimaryVideoDevice.DeviceID != connectedPrimaryVideo.DeviceID);
        }

        public bool IsPrimaryAudioAutoSelected(RecordableDeviceDescription connectedPrimaryAudio, RecordableDeviceDescription connectedPrimaryVideo)
        {
            // When the video device also supplies the audio, audio is auto-selected if the video
            // was auto-selected or if it differs from the set audio device.
            if (connectedPrimaryVideo != null && connectedPrimaryAudio != null && connectedPrimaryVideo.ProvidesAudio && connectedPrimaryVideo.DeviceID == connectedPrimaryAudio.DeviceID)
            {
                return IsPrimaryVideoAutoSelected(connectedPrimaryVideo) || (PrimaryAudioDevice != null && PrimaryAudioDevice.DeviceID != connectedPrimaryAudio.DeviceID);
            }
            else
            {
                return connectedPrimaryAudio != null && (PrimaryAudioDevice == null || PrimaryAudioDevice.DeviceID != connectedPrimaryAudio.DeviceID);
            }
        }

        public IEnumerable<RecordableDeviceDescription> GetAvailableDevices()
        {
            // Neither ConnectedDevices nor DevicesToIgnore may be null here. Devices are matched
            // by DeviceID only, and the result is lazy, so it reflects the lists at enumeration
            // time.
            return ConnectedDevices.Where(d => !DevicesToIgnore.Any(di => di.DeviceID == d.DeviceID));
        }

        public bool HasPrimaryAudioSource()
        {
            RecordableDeviceDescription unused, primaryAudio;
            // This runs the full selection, including auto-selection, so a true result can come
            // from a fallback device.
            GetActuallyUsedDevices(out unused, out primaryAudio);
            return primaryAudio != null;
        }

        public bool IsDeviceAvailable(string deviceId)
        {
            return GetAvailableDevices().Any(d => d.DeviceID == deviceId);
        }
    }
}
