/*
 * Records that a user subscribed to a subscribable at a given date. All three properties are
 * DataMember fields, set by the single constructor and changeable afterward.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class Subscription : ISubscription
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Subscribable Subscribable { get; set; }

        [DataMember]
        public DateTime SubscribeDate { get; set; }

        public Subscription(Guid userId, Subscribable subscribable, DateTime subscribeDate)
        {
            UserId = userId;
            Subscribable = subscribable;
            SubscribeDate = subscribeDate;
        }
    }
}
