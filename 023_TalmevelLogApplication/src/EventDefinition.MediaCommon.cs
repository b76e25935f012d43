/*
 * Declares the media common layer's log events, ids 26001 to 26011 in field order. Each gives the
 * types of its placeholder values, a message template and a severity.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the media common layer (026): codec names, the process runner, the encoder task, the HLS writer and the
    /// Janus video room session. Ids 26001..26999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// The two codec parser events are Warnings that carry the codec name that mapped to no
        /// audio codec id or video FourCC.
        /// </summary>
        public static readonly EventDefinition<string> CodecParser_Unmapped_AudioCodecId =
            new EventDefinition<string>(26001, "The audio codec name {0} maps to no audio codec id.", Severity.Warning);
        public static readonly EventDefinition<string> CodecParser_Unmapped_VideoCodecFourCC =
            new EventDefinition<string>(26002, "The video codec name {0} maps to no video FourCC.", Severity.Warning);
        /// <summary>
        /// Both process runner kill events take the process id as an int. One covers a requested
        /// kill and the other a timeout, and each is logged when the process survives.
        /// </summary>
        public static readonly EventDefinition<int> Common_ProcessRunner_KillRequestedButNotKilled =
            new EventDefinition<int>(26003, "Process {0} was to be killed on request, but could not be killed.", Severity.Warning);
        public static readonly EventDefinition<int> Common_ProcessRunner_TimedOutNotKilled =
            new EventDefinition<int>(26004, "Process {0} timed out, but could not be killed.", Severity.Warning);
        /// <summary>
        /// {0} names the pipes that stayed open; {1} and {2} carry two more strings, logged after
        /// the colon.
        /// </summary>
        public static readonly EventDefinition<string, string, string> Common_ProcessRunner_PipesNotClosed =
            new EventDefinition<string, string, string>(26005, "The {0} pipe(s) of the process did not close in time after it exited: {1} {2}", Severity.Warning);
        public static readonly EventDefinition EncoderWrapper_SwapMedia =
            new EventDefinition(26006, "Media file {0} is swapped for {1}.", Severity.Info);
        public static readonly EventDefinition EncoderTask_InvalidFastPathCheck =
            new EventDefinition(26007, "Checking whether the task can take the fast path failed.", Severity.Warning);
        public static readonly EventDefinition<string> Talmevel_Shared_HLS_HLSGenerator_CheckMinimalFilesArePresent_MasterIndexNotFound =
            new EventDefinition<string>(26008, "The HLS master index {0} was not found.", Severity.Warning);
        public static readonly EventDefinition<string, bool, bool, bool> Talmevel_Shared_HLS_HLSGenerator_CheckMinimalFilesArePresent_OtherFilesNotFound =
            new EventDefinition<string, bool, bool, bool>(26009, "HLS files beside the master index {0} are missing: all present {1}, index present {2}, segment present {3}.", Severity.Warning);
        /// <summary>
        /// The Janus events take a ulong handle or session number. A loop failure is an Error
        /// because it stops the session; a failed handle destroy is only a Warning.
        /// </summary>
        public static readonly EventDefinition<ulong> JanusVideoRoomSession_DisposalFailed =
            new EventDefinition<ulong>(26010, "Failed to destroy the Janus video room handle {0}.", Severity.Warning);
        public static readonly EventDefinition<ulong> JanusVideoRoomSession_UnhandledExceptionInLoop =
            new EventDefinition<ulong>(26011, "The Janus video room session {0} stopped on an unhandled exception in its loop.", Severity.Error);
    }
}
