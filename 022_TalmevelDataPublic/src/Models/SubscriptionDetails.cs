using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container detailing a subscription
    /// </summary>
    [DataContract]
    public class SubscriptionDetails
    {
        /// <summary>
        /// User Id associated with this subscription
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Detailed information about the item that the user is subscribed to
        /// </summary>
        [DataMember]
        public SubscribableDetails Subscribable { get; set; }

        /// <summary>
        /// Date that the subscription was created
        /// </summary>
        [DataMember]
        public DateTime SubscribeDate { get; set; }
    }
}
