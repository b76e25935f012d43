using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Used for updating Notification Preference.
    /// </summary>
    [DataContract]
    public class NotificationPreferenceUpdateData
    {
        /// <summary>
        /// The notification preference id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The owner of the notification preference.
        /// </summary>
        public Guid NotificationUserId { get; set; }

        /// <summary>
        /// The notification frequency.
        /// </summary>
        public NotificationFrequency NotificationFrequency { get; set; }

        /// <summary>
        /// Constructor for updating notification preference.
        /// </summary>
        /// <param name="id"></param> 
        public NotificationPreferenceUpdateData(Guid id, Guid notificationUserId, NotificationFrequency notificationFrequency)
        {
            // None of these properties has DataMember under the class's DataContract, so none of
            // them is serialized.
            Id = id;
            NotificationUserId = notificationUserId;
            NotificationFrequency = notificationFrequency;
        }
    }
}
