/*
 * Inputs for creating and deleting a subscription, each pairing a user id with a subscribable. The
 * delete type adds nothing to the create type; it differs only by its class.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class SubscriptionCreateData
    {
        public Guid UserId { get; set; }

        public Subscribable Subscribable { get; set; }

        public SubscriptionCreateData(Guid userId, Subscribable subscribable)
        {
            this.UserId = userId;
            this.Subscribable = subscribable;
        }
    }

    [DataContract]
    public class SubscriptionDeleteData : SubscriptionCreateData
    {
        public SubscriptionDeleteData(Guid userId, Subscribable subscribable) : base(userId, subscribable) { }
    }
}
