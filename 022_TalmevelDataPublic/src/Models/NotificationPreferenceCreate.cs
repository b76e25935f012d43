using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A representation of the fields necessary to create a notification preference.
    /// </summary>
    [DataContract]
    public class NotificationPreferenceCreate
    {
        /// <summary>
        /// Gets or sets the notification channel identifier.
        /// </summary>
        [DataMember]
        public Guid? NotificationChannelId { get; set; }

        /// <summary>
        /// Gets or sets the notification channel type.
        /// </summary>
        [DataMember]
        public NotificationChannelType? NotificationChannelType { get; set; }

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
    }
}
