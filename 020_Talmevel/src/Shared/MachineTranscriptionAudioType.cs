namespace Talmevel.Shared
{
    /// <summary>
    /// Language models corresponding to machine transcription audio types supported by IBM Watson
    /// Content is sent for machine transcription when it belongs to one of these models
    /// https://www.ibm.com/cloud/compare-plans
    /// </summary>
    public enum MachineTranscriptionAudioType : byte
    {
        /// <summary>
        /// These take implicit byte values 0 to 4 in declaration order, so inserting a member
        /// renumbers every one after it.
        /// </summary>
        LectureAndConference,
        CallCenterSpeech,
        ConversationalTelephonic,
        BroadcastNews,
        /// <summary>
        /// DummyValue is the last ordinal, 4; a member added after it keeps the earlier values
        /// unchanged.
        /// </summary>
        DummyValue
    }
}
