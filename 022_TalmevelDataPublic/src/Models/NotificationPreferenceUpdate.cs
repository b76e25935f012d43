using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A representation of the fields necessary to update a notification preference.
    /// </summary>
    [DataContract]
    public class NotificationPreferenceUpdate
    {
        /// <summary>
        /// Gets or sets the notification frequency.
        /// </summary>
        [DataMember]
        public NotificationFrequency NotificationFrequency { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPreferenceUpdate"/> class.
        /// </summary>
        /// <param name="notificationFrequency">The notification frequency.</param>
        public NotificationPreferenceUpdate(NotificationFrequency notificationFrequency)
        {
            // Frequency is the only field an update can carry. Event type and channel cannot be
            // changed through this model.
            this.NotificationFrequency = notificationFrequency;
        }
    }
}
