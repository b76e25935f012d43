namespace Talmevel.Transcription.Common.Models
{
    // A shorter copy of the ThreePlayMediaJobState of ThreePlayMediaInfo.cs, which the build takes (it has every state
    // used). This copy stays out of the build.
#if THREEPLAYMEDIA_JOB_STATE_COPY
    public enum ThreePlayMediaJobState {
        /// <summary>
        /// No explicit values, so reordering members changes the underlying numbers.
        /// </summary>
        delivered,
        complete,
        in_progress,
        pending,
        error,
        rejected,
        under_investigation
    }
#endif

    public enum ThreePlayMediaTurnaroundTime {
        /// <summary>
        /// Numbering starts at 1, leaving 0 unnamed.
        /// </summary>
        standard = 1,
        same_day = 2,
        rush = 3,
        expedited = 4,
        extended = 5
    }

}
