namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// What capabilities this client supports
    /// </summary>
    public static class RemoteRecorderRegisterCapabilities
    {
        /// <summary> Recorder does not support screencapture. </summary>
        public const string ScreenCaptureUnavailable = "screencapture";
        /// <summary> Recorder does not support capturing slides. </summary>
        public const string SlidecaptureUnavailable = "slidecapture";
        /// <summary> Recorder does not support mouse highlight effects. </summary>
        public const string HighlightMouseCursorUnavailable = "highlightmousecursor";
        /// <summary> Recorder does not support capturing system audio. </summary>
        public const string CaptureSystemAudioUnavailable = "capturesystemaudio";
        /// <summary> Recorder supports 1080p capture. </summary>
        public const string Supports1080p = "1080p";
        /// <summary> Recorder supports applying recording specific configuration templates. </summary>
        public const string PerRecordingDeviceConfigurations = "devicetemplates";
        /// <summary> Recorder supports providing a stereo histogram. </summary>
        public const string StereoHistogram = "stereohistogram";
        /// <summary> Recorder uses WebRtc for previewing audio (and video) </summary>
        public const string PreviewsPrimaryAudioUsingWebRtc = "liveaudiomonitoringwebrtc";
    }
}
