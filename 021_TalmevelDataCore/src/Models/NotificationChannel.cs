using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A notification channel with only the Id.
    /// </summary>
    [DataContract]
    public class IdNotificationChannel : INotificationChannel
    {
        /// <summary>
        /// The id of the notification channel.
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The id od the notification channel.</param>
        public IdNotificationChannel(Guid id)
        {
            // The setter is private, so Id can only be set here or by the serializer.
            Id = id;
        }
    }

    /// <summary>
    /// Notification channel class.
    /// </summary>
    [DataContract]
    public class NotificationChannel : IdNotificationChannel
    {
        /// <summary>
        /// The user id.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// The notification channel type.
        /// </summary>
        [DataMember]
        public NotificationChannelType NotificationChannelType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        public NotificationChannel(Guid id) : base(id) { }

        /// <summary>
        /// Without this overload UserId stays Guid.Empty and NotificationChannelType keeps its
        /// default value.
        /// </summary>
        public NotificationChannel(Guid id, Guid userId, NotificationChannelType notificationChannelType) : base(id)
        {
            UserId = userId;
            NotificationChannelType = notificationChannelType;
        }
    }
}
