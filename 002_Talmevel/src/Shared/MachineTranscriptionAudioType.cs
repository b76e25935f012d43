using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Enum for the type of audio to be submitted for speech-to-text 
    /// This enum looks to be inserted into the DB for why its physically numbered like this. 
    ///     With that in mind the order can't be changed
    /// </summary>
    public enum MachineTranscriptionAudioType : byte
    {
        /// <summary>
        /// The numbers are explicit and stored as a byte, so existing values must never be
        /// reordered or reused.
        /// </summary>
        LectureAndConference = 0,
        CallCenterSpeech = 1,
        ConversationalTelephonic = 2,
        BroadcastNews = 3,
        V3Default = 4
    }
}
