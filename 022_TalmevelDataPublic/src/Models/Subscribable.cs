using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a model that broadens the types that can be subscribed to
    /// </summary>
    [DataContract]
    public class Subscribable
    {
        /// <summary>
        /// The Id of the subscribable entity
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// The type of the subscribable entity
        /// </summary>
        [DataMember]
        public SubscribableType Type { get; set; }
    }
}
