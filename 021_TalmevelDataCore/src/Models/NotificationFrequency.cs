namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Immediately is 0 and is what an unset frequency becomes; Never is an explicit choice, not
    /// absence.
    /// </summary>
    public enum NotificationFrequency
    {
        /// <summary>
        /// Notifications are immediately.
        /// </summary>
        Immediately = 0,
        /// <summary>
        /// Notifications are delivered daily.
        /// </summary>
        Daily = 1,
        /// <summary>
        /// Notifications are delivered weekly.
        /// </summary>
        Weekly = 2,
        /// <summary>
        /// Notifications are never delivered.
        /// </summary>
        Never = 3
    }
}
