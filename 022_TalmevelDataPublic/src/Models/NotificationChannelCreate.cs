using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A representation of the fields necessary to create a notification channel.
    /// </summary>
    [DataContract]
    public class NotificationChannelCreate
    {
        /// <summary>
        /// Gets or sets the notification channel type.
        /// </summary>
        [DataMember]
        public NotificationChannelType NotificationChannelType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationChannelCreate" /> class.
        /// </summary>
        /// <param name="notificationChannelType">Type of the notification channel.</param>
        public NotificationChannelCreate(NotificationChannelType notificationChannelType)
        {
            // The channel type is the only input a caller supplies when creating a channel. The Id
            // and UserId are absent from this type.
            this.NotificationChannelType = notificationChannelType;
        }
    }
}
