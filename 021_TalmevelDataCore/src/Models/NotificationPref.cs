using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Id only notification preference
    /// </summary>
    [DataContract]
    public class IdNotificationPreference : INotificationPreference
    {
        /// <summary>
        /// The id of the notification preference
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Constructor for only id notification preference
        /// </summary>
        /// <param name="id"></param>
        public IdNotificationPreference(Guid id)
        {
            // The setter is private, so Id can only be set here or by the serializer.
            Id = id;
        }
    }

    /// <summary>
    /// The available default notification preference.
    /// </summary>
    [DataContract]
    public class DefaultNotificationPreference
    {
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
        /// Constructor for new default notification preference.
        /// </summary>
        /// <param name="notificationEventType"></param>
        /// <param name="notificationFrequency"></param>
        public DefaultNotificationPreference(NotificationEventType notificationEventType, NotificationFrequency notificationFrequency)
        {
            // Both values are required at construction, so there is no parameterless constructor
            // for callers to use.
            NotificationEventType = notificationEventType;
            NotificationFrequency = notificationFrequency;
        }
    }

    /// <summary>
    /// All information present in notification preferences.
    /// </summary>
    [DataContract]
    public class NotificationPreference : DefaultNotificationPreference
    {
        /// <summary>
        /// The Id of the notification preference.
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// The notification channel for the notification preference.
        /// </summary>
        [DataMember]
        public NotificationChannel NotificationChannel { get; set; }

        /// <summary>
        /// The last time a notification Notification Event email was sent.
        /// </summary>
        [DataMember]
        public System.Nullable<DateTime> LastNotificationDate { get; private set; }

        /// <summary>
        /// Next notification Notification Event email time
        /// </summary>
        [DataMember]
        public System.Nullable<DateTime> NextNotificationDate { get; private set; }

        /// <summary>
        /// Constructor for new notification preference
        /// </summary>
        /// <param name="id"></param>
        /// <param name="notificationChannel"></param>
        /// <param name="notificationEventType"></param>
        /// <param name="notificationFrequency"></param>
        public NotificationPreference(Guid id, 
                                      NotificationChannel notificationChannel, 
                                      NotificationEventType notificationEventType, 
                                      NotificationFrequency notificationFrequency) :
            base(notificationEventType, notificationFrequency)
        {
            // LastNotificationDate and NextNotificationDate stay null from this constructor; only
            // the six-argument overload sets them.
            Id = id;
            NotificationChannel = notificationChannel;
        }

        /// <summary>
        /// Sets the id, channel, event type and frequency through the four-argument constructor
        /// first, then adds the two dates, which may each be null.
        /// </summary>
        public NotificationPreference(Guid id, 
                                      NotificationChannel notificationChannel, 
                                      NotificationEventType notificationEventType, 
                                      NotificationFrequency notificationFrequency,
                                      System.Nullable<DateTime> lastNotificationDate,
                                      System.Nullable<DateTime> nextNotificationDate) :
            this(id, notificationChannel, notificationEventType, notificationFrequency)
        {
            LastNotificationDate = lastNotificationDate;
            NextNotificationDate = nextNotificationDate;
        }
    }
}
