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
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// The owner of the notification preference.
        /// </summary>
        [DataMember]
        public Guid NotificationUserId { get; set; }

        /// <summary>
        /// The notification frequency.
        /// </summary>
        [DataMember]
        public NotificationFrequency NotificationFrequency { get; set; }

        /// <summary>
        /// Constructor for updating notification preference.
        /// </summary>
        /// <param name="id"></param> 
        public NotificationPreferenceUpdateData(Guid id, Guid notificationUserId, NotificationFrequency notificationFrequency)
        {
            // Each of these properties has DataMember under the class's DataContract, so all of
            // them are serialized.
            Id = id;
            NotificationUserId = notificationUserId;
            NotificationFrequency = notificationFrequency;
        }
    }
}
