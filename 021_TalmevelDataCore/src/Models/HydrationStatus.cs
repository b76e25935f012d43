namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Rehydration/Dehydration statuses for SessionFiles
    /// </summary>
    public enum HydrationStatus : short
    {
        /// <summary>
        /// This SessionFile is has been successfully rehydrated.
        /// The masterspeakers directory is populated, the actual file might not have been transferred to the frontend servers yet though.
        /// 
        /// This is the initial status for all files.
        /// </summary>
        Hydrated = 0,

        /// <summary>
        /// Backend is actively dehydrating the master file.
        /// </summary>
        Dehydrating = 1,

        /// <summary>
        /// Master file has been dehydrated to cool storage, and its masterspeakers directory is empty.
        /// </summary>
        Dehydrated = 2,

        /// <summary>
        /// The SessionFile is waiting to be rehydrated once the actual master file has been moved to the backend server
        /// </summary>
        Rehydrating = 3,

        /// <summary>
        /// Some kind of error occured when the backend was trying to dehydrate, user friendly cause stored in HydrationStatusDescription
        /// </summary>
        FailedDehydrating = 4,

        /// <summary>
        /// Terminal Status. This source file does not meet the requirements for dehydration.
        /// </summary>
        Ineligible = 5,

        /// <summary>
        /// The rehydration attempt failed.
        /// </summary>
        FailedRehydrating = 6,
    }
}
