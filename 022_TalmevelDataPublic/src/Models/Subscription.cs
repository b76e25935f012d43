using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a subscription
    /// </summary>
    [DataContract]
    public class Subscription
    {
        /// <summary>
        /// The user associated with this subscription
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Information about the model that is being subscribed to
        /// </summary>
        [DataMember]
        public Subscribable Subscribable { get; set; }

        /// <summary>
        /// Date that this subscription was created
        /// </summary>
        [DataMember]
        public DateTime? SubscribeDate { get; set; }
    }
}
