namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Data.Public.Models;

    /// <summary> 
    /// Bit flags representing the capabilities supported by a recorder
    /// </summary>
    [DataContract]
    [Flags]
    public enum RemoteRecorderCapabilities : uint
    {
        /// <summary> Recorder supports configurable media settings for audio, video, and screencapture. </summary>
        [EnumMember] MediaSettings = 1 << 0,
        /// <summary> Recorder supports generating audio thumbnails. </summary>
        [EnumMember] AudioThumbnails = 1 << 1,
        /// <summary> Recorder supports generating video thumbnails. </summary>
        [EnumMember] VideoThumbnails = 1 << 2,
        /// <summary> Recorder supports recording in .mp4 container format. </summary>
        [EnumMember] Mp4Format = 1 << 3,
        /// <summary> Recorder does not support recording in .wmv container format. </summary>
        [EnumMember] WmvUnavailable = 1 << 4,
        /// <summary> Recorder does not support capturing slides. </summary>
        [EnumMember] SlideCaptureUnavailable = 1 << 5,
        /// <summary> Recorder does not support capturing system audio. </summary>
        [EnumMember] CaptureSystemAudioUnavailable = 1 << 6,
        /// <summary> Recorder does not support screencapture. </summary>
        [EnumMember] ScreenCaptureUnavailable = 1 << 7,
        /// <summary> Recorder does not support mouse highlight effects. </summary>
        [EnumMember] HighlightMouseCursorUnavailable = 1 << 8,
        /// <summary> Recorder supports applying settings on a per recording basis. </summary>
        [EnumMember] PerRecordingDeviceConfigurations = 1 << 9,
        /// <summary> Recorder live previews will use WebRtc for audio. </summary>
        [EnumMember] PreviewsPrimaryAudioUsingWebRtc = 1 << 10,
        /// <summary> Recorder supports 1080p capture. </summary>
        [EnumMember] Supports1080p = 1 << 13,
        /// <summary> Recorder supports providing a Stereo Histogram. </summary>
        [EnumMember] SupportsStereoHistogram = 1 << 14
    }
}
