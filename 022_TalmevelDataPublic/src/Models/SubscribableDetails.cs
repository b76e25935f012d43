using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container holding details for a subscribable entity
    /// </summary>
    [DataContract]
    public class SubscribableDetails : Subscribable
    {
        /// <summary>
        /// The name of the subscribable entity
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The number of sessions contained in the subscribable entity
        /// </summary>
        [DataMember]
        public long SessionCount { get; set; }

        /// <summary>
        /// The number of users subscribed to the entity
        /// </summary>
        [DataMember]
        public long SubscriberCount { get; set; }
    }
}
