// Stand-in for the media library's native wrappers of the Windows audio endpoints (Core Audio: endpoint enumeration,
// endpoint volume and peak meters), which the recorder reads its VU levels and gains through. There are no audio
// endpoints here: the enumerator lists none, so the recorder falls back to its renderers' level callbacks, and a
// wrapper built for a description keeps the volume it is given and reports silence.
using System;
using System.Collections.Generic;

namespace Talmevel.Media.AudioDevice
{
    /// <summary>
    /// An endpoint's volume: muted, and the master volume from 0 to 1.
    /// </summary>
    public struct AudioDeviceVolumeData
    {
        public bool m_fIsMuted;

        public float m_flMasterVolume;
    }

    /// <summary>
    /// The peak levels (0 to 1) of the first two channels.
    /// </summary>
    public struct StereoAudioVolumeLevels
    {
        public float m_flChannel1Level;

        public float m_flChannel2Level;
    }

    /// <summary>
    /// An endpoint's volume changed: its level (0 to 1), whether it is muted, and the identifier of the wrapper whose
    /// write changed it (CallbackIdentifier), so a writer can skip its own changes.
    /// </summary>
    public delegate void GainChangedCallback(float volumeLevel, bool isMuted, Guid callbackID);

    /// <summary>
    /// Names an audio endpoint (capture or render).
    /// </summary>
    public class AudioDeviceDescriptionWrapper
    {
        private readonly string friendlyName;

        public AudioDeviceDescriptionWrapper(string endpointId, string friendlyName, bool isCaptureDevice)
        {
            EndpointId = endpointId;
            this.friendlyName = friendlyName;
            IsCaptureDevice = isCaptureDevice;
        }

        public string EndpointId { get; }

        public bool IsCaptureDevice { get; }

        public string DeviceFriendlyName()
        {
            return friendlyName;
        }
    }

    /// <summary>
    /// Lists the audio endpoints and opens one.
    /// </summary>
    public class AudioDeviceEnumeratorWrapper
    {
        /// <summary>
        /// The active capture (or render) endpoints; none here.
        /// </summary>
        public IEnumerable<AudioDeviceDescriptionWrapper> DeviceDescriptions(bool isCaptureDevice)
        {
            return new AudioDeviceDescriptionWrapper[0];
        }

        public AudioDeviceWrapper GetDeviceFromDescription(AudioDeviceDescriptionWrapper description)
        {
            return description == null ? null : new AudioDeviceWrapper(description);
        }
    }

    /// <summary>
    /// An open endpoint: its volume (settable), its meters and gain-change notifications.
    /// </summary>
    public class AudioDeviceWrapper
    {
        private readonly List<GainChangedCallback> gainChangedCallbacks = new List<GainChangedCallback>();
        private AudioDeviceVolumeData volume = new AudioDeviceVolumeData { m_flMasterVolume = 1.0f };
        private readonly Guid callbackIdentifier = Guid.NewGuid();

        public AudioDeviceWrapper(AudioDeviceDescriptionWrapper description)
        {
            Description = description;
        }

        public AudioDeviceDescriptionWrapper Description { get; }

        public AudioDeviceVolumeData VolumeLevel()
        {
            return volume;
        }

        public void VolumeLevel(AudioDeviceVolumeData volumeData)
        {
            volume = volumeData;
            foreach (GainChangedCallback callback in gainChangedCallbacks.ToArray())
            {
                callback(volumeData.m_flMasterVolume, volumeData.m_fIsMuted, callbackIdentifier);
            }
        }

        public float VULevel()
        {
            return 0.0f;
        }

        public StereoAudioVolumeLevels StereoVULevels()
        {
            return new StereoAudioVolumeLevels();
        }

        public uint ChannelsCount()
        {
            return 2;
        }

        /// <summary>
        /// The identifier the volume changes this wrapper writes are reported with.
        /// </summary>
        public Guid CallbackIdentifier()
        {
            return callbackIdentifier;
        }

        public void RegisterGainChangedCallback(GainChangedCallback callback)
        {
            gainChangedCallbacks.Add(callback);
        }

        public void UnregisterAllGainChangedCallbacks()
        {
            gainChangedCallbacks.Clear();
        }
    }
}
