namespace Talmevel.Transcription.Common.Models
{
    public enum Cielo24TaskStatus
    {
        /// <summary>
        /// Values start at 1, so an unset field (default 0) matches no named status.
        /// </summary>
        COMPLETE = 1,
        INPROGRESS = 2,
        ABORTED = 3,
        FAILED = 4,
        Queued = 5, // Cielo24TaskInfo.Status reads an unknown task status as this one
    }

    public enum Cielo24TaskType
    {
        /// <summary>
        /// Numbering is explicit, so reordering members keeps stored values unchanged.
        /// </summary>
        JOB_CREATED = 1,
        JOB_DELETED = 2,
        JOB_ADD_MEDIA = 3,
        JOB_ADD_TRANSCRIPT = 4,
        JOB_UPDATE_ELEMENTLIST = 5,
        JOB_PERFORM_TRANSCRIPTION = 6,
        JOB_PERFORM_PREMIUM_SYNC = 7,
        JOB_GET_TRANSCRIPT = 8,
        JOB_GET_CAPTION = 9,
        JOB_GET_ELEMENTLIST = 10,
        Transcription = 11, // Cielo24TaskInfo.Type reads an unknown task type as this one
    }

    public enum Cielo24Priority
    {
        STANDARD = 1,
        PRIORITY = 2,
        CRITICAL = 3
    }

    public enum Cielo24FidelityLevel
    {
        /// <summary>
        /// STANDARD also exists in Cielo24Priority; the two enums are separate types.
        /// </summary>
        MECHANICAL = 1,
        PREMIUM = 2,
        PROFESSIONAL = 3,
        STANDARD = 4,
        HIGH = 5
    }

}
