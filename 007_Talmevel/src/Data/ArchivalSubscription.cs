using System;
using Talmevel.Data.Core.Models;
using System.Runtime.Serialization;


namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of a Subscription as of when it was backed-up
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name="Subscription")]
    public class ArchivalSubscription
    {
        /// <summary>
        /// The id of the user that created the subscription
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }
        
        /// <summary>
        /// The date the subscription was created
        /// </summary>
        [DataMember]
        public DateTime SubscribeDate { get; set; }
        /// <summary>
        /// The public id of the subscription
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }
        /// <summary>
        /// The type of object the subscription applies to.
        /// </summary>
        [DataMember]
        public SubscribableType SubscribableType { get; set; }
        /// <summary>
        /// The public id of the folder, session group, or tag the subscription refers to, depending on the subscribable type.
        /// </summary>
        [DataMember]
        public Guid SubscribablePublicId { get; set; }
    }
}
