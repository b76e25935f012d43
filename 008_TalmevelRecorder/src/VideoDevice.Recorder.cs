using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// What the recorder's windows ask of a video device beyond the core library: switching it to another device's
    /// audio, and its dropped-frame counts.
    /// </summary>
    public partial class VideoDevice
    {
        private RecordableDeviceDescription m_audioDevice;
        private bool m_captureSystemAudio;

        /// <summary>
        /// Stops the device so that its next start records the given audio device (and the system audio when asked)
        /// instead of its own, until it stops recording; StartRecording is given that audio device.
        /// </summary>
        public void StopDeviceAndSetAudio(RecordableDeviceDescription audioDevice, bool captureSystemAudio)
        {
            StopRecording(true, true);
            m_audioDevice = audioDevice;
            m_captureSystemAudio = captureSystemAudio;
        }

        /// <summary>
        /// The device records its own audio again when it next starts.
        /// </summary>
        public override void StopRecording(bool isPrimary, bool bSynchronous)
        {
            m_audioDevice = null;
            base.StopRecording(isPrimary, bSynchronous);
        }

        /// <summary>
        /// The frames the device dropped and the frames it delivered since it started.
        /// </summary>
        /// <returns>False when the device gives no counts (it has not started).</returns>
        public bool GetDroppedFrames(out int dropped, out int total)
        {
            dropped = 0;
            total = 0;
            return m_device is CVideoDevice device && device.GetDroppedFrames(out dropped, out total);
        }
    }
}
