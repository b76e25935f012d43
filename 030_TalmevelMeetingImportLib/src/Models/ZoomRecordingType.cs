using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// Flags: each value is a distinct bit, so one mask can carry several types, for example
    /// ActiveSpeaker | SharedScreen = 9.
    /// </summary>
    [Flags]
    public enum ZoomRecordingType
    {
        //////////////////////////////////////////////////////////////////////////
        // Values are part of API and cannot be edited. Refer to docs for info.
        // https://marketplace.zoom.us/docs/api-reference/webhook-reference#recordingcompleted
        // These stay in numerical order and the Zoom API values are in
        // relative base 2 anyway.
        //////////////////////////////////////////////////////////////////////////
        None = 0,
        ActiveSpeaker = 1,
        Gallery = 2,
        AudioOnly = 4,
        SharedScreen = 8,
        ActiveSpeakerWithSharedScreen = 16,
        GalleryWithSharedScreen = 32,
        AudioTranscript = 64,
        GallerySecondary = 128,
        /// <summary>
        /// The next new value must be 512 to keep the bits distinct.
        /// </summary>
        ChatFile = 256
    }
}
