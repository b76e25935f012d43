using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data Transfer Object used to create notification channels
    /// </summary>
    [DataContract]
    public class NotificationChannelCreateData
    {
        /// <summary>
        /// The notification channel type
        /// </summary>
        public NotificationChannelType NotificationChannelType { get; set; }
        /// <summary>
        /// The user Id of the owner of this notification channel
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="notificationChannelType">The notification channel type</param>
        /// <param name="userId">The user Id of the owner of this notification channel </param>
        public NotificationChannelCreateData(NotificationChannelType notificationChannelType, Guid userId)
        {
            // These properties have no DataMember under the class's DataContract, so neither value
            // is serialized.
            NotificationChannelType = notificationChannelType;
            UserId = userId;
        }
    }
}
