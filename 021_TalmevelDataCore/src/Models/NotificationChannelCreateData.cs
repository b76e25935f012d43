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
        [DataMember]
        public NotificationChannelType NotificationChannelType { get; set; }
        /// <summary>
        /// The user Id of the owner of this notification channel
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="notificationChannelType">The notification channel type</param>
        /// <param name="userId">The user Id of the owner of this notification channel </param>
        public NotificationChannelCreateData(NotificationChannelType notificationChannelType, Guid userId)
        {
            // These properties are DataMembers under the class's DataContract, so both values
            // are serialized.
            NotificationChannelType = notificationChannelType;
            UserId = userId;
        }
    }
}
