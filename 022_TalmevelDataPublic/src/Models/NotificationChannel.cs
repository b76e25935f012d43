using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A notification channel representation
    /// </summary>
    [DataContract]
    public class NotificationChannel
    {
        /// <summary>
        /// Gets or sets the Id of the notification channel.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the user Id of the notification channel.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the notification channel type.
        /// </summary>
        [DataMember]
        public NotificationChannelType NotificationChannelType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationChannel" /> class.
        /// </summary>
        /// <param name="id">The unique identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="notificationChannelType">Type of the notification channel.</param>
        public NotificationChannel(
            Guid id,
            Guid userId,
            NotificationChannelType notificationChannelType)
        {
            // The constructor does not validate anything. Guid.Empty and any enum value, including
            // ones that are undefined, are stored exactly as given.
            this.Id = id;
            this.UserId = userId;
            this.NotificationChannelType = notificationChannelType;
        }
    }
}
