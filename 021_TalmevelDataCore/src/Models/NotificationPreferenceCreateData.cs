using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Object containing information to create notification preferences.
    /// </summary>
    [DataContract]
    public class NotificationPreferenceCreateData
    {
        /// <summary>
        /// The notification channel id.
        /// </summary>
        [DataMember]
        public System.Nullable<Guid> NotificationChannelId { get; set; }

        /// <summary>
        /// The notification channel type.
        /// </summary>
        [DataMember]
        public System.Nullable<NotificationChannelType> NotificationChannelType { get; set; }

        /// <summary>
        /// The notification event type.
        /// </summary>
        [DataMember]
        public NotificationEventType NotificationEventType { get; set; }

        /// <summary>
        /// The notification frequency.
        /// </summary>
        [DataMember]
        public NotificationFrequency NotificationFrequency { get; set; }

        /// <summary>
        /// The user id.
        /// </summary>
        [DataMember]
        public Guid NotificationUserId { get; set; }

        /// <summary>
        /// Constructor for Notification Preference creation when the channel is known.
        /// </summary>
        /// <param name="notificationUserId">The user Id</param>
        /// <param name="notificationEventType">The notification event type</param>
        /// <param name="notificationFrequency">The notification frequency</param>
        /// <param name="notificationChannelId">The notification channel Id</param>
        public NotificationPreferenceCreateData(Guid notificationUserId,
                                                NotificationEventType notificationEventType,
                                                NotificationFrequency notificationFrequency,
                                                Guid notificationChannelId)
        {
            // Only NotificationChannelId is set, so NotificationChannelType stays null; exactly
            // one of the two is filled, depending on which constructor is called.
            NotificationUserId = notificationUserId;
            NotificationEventType = notificationEventType;
            NotificationFrequency = notificationFrequency;
            NotificationChannelId = notificationChannelId;
        }

        /// <summary>
        /// Constructor for Notification Preference creation when the channel type is known.
        /// </summary>
        /// <param name="notificationUserId">The user Id.</param>
        /// <param name="notificationEventType">The notification event type.</param>
        /// <param name="notificationFrequency">The notification frequency.</param>
        /// <param name="notificationChannelType">The notification channel type.</param>
        public NotificationPreferenceCreateData(Guid notificationUserId,
                                                NotificationEventType notificationEventType,
                                                NotificationFrequency notificationFrequency,
                                                NotificationChannelType notificationChannelType)
        {
            // Only NotificationChannelType is set, so NotificationChannelId stays null.
            NotificationUserId = notificationUserId;
            NotificationEventType = notificationEventType;
            NotificationFrequency = notificationFrequency;
            NotificationChannelType = notificationChannelType;
        }
    }
}
