using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the frequency at which notifications are sent.
    /// </summary>
    [DataContract]
    public enum NotificationFrequency
    {
        /// <summary>
        /// Notifications are sent as they occur.
        /// </summary>
        [EnumMember]
        Immediately,

        /// <summary>
        /// Notifications are sent once per day.
        /// </summary>
        [EnumMember]
        Daily,

        /// <summary>
        /// Notifications are sent once per week.
        /// </summary>
        [EnumMember]
        Weekly,

        /// <summary>
        /// Notifications are not sent.
        /// </summary>
        [EnumMember]
        Never,
    }
}
