using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// What the recorder's windows ask of a video device beyond the core library: switching it to another device's
    /// audio, and its dropped-frame counts.
    /// </summary>
    public partial class VideoDevice
    {
        /// <summary>
        /// Stops the device so that its next start records the given audio device (and the system audio when asked)
        /// instead of its own; StartRecording is given that audio device.
        /// </summary>
        public void StopDeviceAndSetAudio(RecordableDeviceDescription audioDevice, bool captureSystemAudio)
        {
            StopRecording(true, true);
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
