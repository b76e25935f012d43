using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media
{
    /// <summary>
    /// Describes a capture device (camera, microphone, screen, ...) as the recorder reports it and the remote recorder
    /// configuration stores it. Devices are told apart by DeviceID.
    /// </summary>
    public class RecordableDeviceDescription
    {
        public string DeviceID { get; set; }

        public string Name { get; set; }

        public DeviceMediaType MediaType { get; set; }

        public bool ProvidesVideo { get; set; }

        public bool ProvidesAudio { get; set; }

        /// <summary>
        /// A video device that brings its own audio (a camera or capture card with sound): its audio must be recorded
        /// with its video, so the audio device can't be chosen apart from it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool RequiresAudioUsage
        {
            get { return ProvidesVideo && ProvidesAudio; }
        }

        public int VideoWidth { get; set; }

        public int VideoHeight { get; set; }

        /// <summary>
        /// Fills in a primary video and audio device that are not chosen yet from the given devices: the first video
        /// device, then, unless that device also gives audio, the first audio-only device (or else the first device
        /// that gives audio). Returns true when there is an audio source; audio may stay null when the video device
        /// itself gives the sound.
        /// </summary>
        public static bool AutoSelect(IEnumerable<RecordableDeviceDescription> devices, ref RecordableDeviceDescription video, ref RecordableDeviceDescription audio)
        {
            var candidates = (devices ?? Enumerable.Empty<RecordableDeviceDescription>()).Where(d => d != null).ToList();

            if (video == null)
            {
                video = candidates.FirstOrDefault(d => d.ProvidesVideo);
            }

            if (audio == null && (video == null || !video.ProvidesAudio))
            {
                audio = candidates.FirstOrDefault(d => d.ProvidesAudio && !d.ProvidesVideo)
                    ?? candidates.FirstOrDefault(d => d.ProvidesAudio);
            }

            return audio != null || (video != null && video.ProvidesAudio);
        }

        /// <summary>
        /// Two descriptions name the same device when both are missing or their DeviceIDs (and names) match.
        /// </summary>
        public static bool IsSameDevice(RecordableDeviceDescription device1, RecordableDeviceDescription device2)
        {
            if (device1 == null || device2 == null)
            {
                return device1 == device2;
            }

            return device1.DeviceID == device2.DeviceID && device1.Name == device2.Name;
        }
    }

    public static class RecordableDeviceDescriptionExtensions
    {
        /// <summary>
        /// True when the list holds a device with the same DeviceID.
        /// </summary>
        public static bool ContainsDevice(this List<RecordableDeviceDescription> devices, RecordableDeviceDescription device)
        {
            return device != null && devices != null && devices.Any(d => d != null && d.DeviceID == device.DeviceID);
        }
    }
}
