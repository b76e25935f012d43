namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Module to represent the status matching the Sessions table in the database
    /// </summary>
    public enum DatabaseSessionStatus
    {
        /// <summary>
        /// Numbers must match the status values stored in the database.
        /// </summary>
        Created = 0,
        Scheduled = 1,
        Recording = 2,
        ScheduledRecording = 3,
        Live = 4,
        ScheduledLive = 5,
        Processing = 6,
        Complete = 7,
        CompletePlusPodcast = 8

    }
}
