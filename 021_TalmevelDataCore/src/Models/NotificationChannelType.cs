namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Email is 0, the default, so an unset channel type reads as Email.
    /// </summary>
    public enum NotificationChannelType
    {
        /// <summary>
        /// Email channel
        /// </summary>
        Email = 0,
        /// <summary>
        /// Mobile Push channel
        /// </summary>
        MobilePush = 1,
        /// <summary>
        /// Email list channel
        /// </summary>
        EmailList = 2,
    }
}
