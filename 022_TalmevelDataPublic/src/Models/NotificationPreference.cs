using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A notification preference representation
    /// </summary>
    [DataContract]
    public class NotificationPreference
    {
        /// <summary>
        /// Gets or sets the notification channel.
        /// </summary>
        [DataMember]
        public NotificationChannel NotificationChannel { get; set; }

        /// <summary>
        /// Gets or sets the type of the notification event.
        /// </summary>
        [DataMember]
        public NotificationEventType NotificationEventType { get; set; }

        /// <summary>
        /// Gets or sets the notification frequency.
        /// </summary>
        [DataMember]
        public NotificationFrequency NotificationFrequency { get; set; }

        /// <summary>
        /// Gets or sets the Id of the notification preference.
        /// </summary>
        [DataMember]
        public Guid? Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPreference" /> class.
        /// </summary>
        /// <param name="notificationEventType">Type of the notification event.</param>
        /// <param name="notificationFrequency">The notification frequency.</param>
        public NotificationPreference(
            NotificationEventType notificationEventType,
            NotificationFrequency notificationFrequency)
            : this(null, null, notificationEventType, notificationFrequency)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPreference" /> class.
        /// </summary>
        /// <param name="id">The unique identifier.</param>
        /// <param name="notificationChannel">The notification channel.</param>
        /// <param name="notificationEventType">Type of the notification event.</param>
        /// <param name="notificationFrequency">The notification frequency.</param>
        public NotificationPreference(
            Guid? id,
            NotificationChannel notificationChannel,
            NotificationEventType notificationEventType,
            NotificationFrequency notificationFrequency)
        {
            // The short constructor passes null for both Id and channel. A preference built that
            // way has no identity and no channel until the caller assigns them, so readers must
            // handle null in both.
            this.Id = id;
            this.NotificationChannel = notificationChannel;
            this.NotificationEventType = notificationEventType;
            this.NotificationFrequency = notificationFrequency;
        }
    }
}
