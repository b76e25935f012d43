using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaSession
    /// </summary>
    public class QuotaSession
    {
        /// <summary>
        /// The session's delivery ID
        /// </summary>
        public Guid DeliveryId;

        /// <summary>
        /// The length of the session (this was the value used to generate quota data)
        /// </summary>
        public double TotalSeconds;

        /// <summary>
        /// The session name (this may not be populated, and its value is not guaranteed if not populated)
        /// </summary>
        public string SessionLongName;

        /// <summary>
        /// Whether or not the session was deleted
        /// </summary>
        public bool SessionWasDeleted;
    }
}
