using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the type of channel to send a notification to.
    /// </summary>
    [DataContract]
    public enum NotificationChannelType
    {
        /// <summary>
        /// Send notification to the user's email address.
        /// </summary>
        [EnumMember]
        Email,

        /// <summary>
        /// Sends a push notification to the user's mobile device.
        /// </summary>
        [EnumMember]
        MobilePush,

        /// <summary>
        /// Send notification to specified email address(es).
        /// </summary>
        [EnumMember]
        EmailList,
    }
}
