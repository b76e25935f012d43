/*
 * Holds tablet encode task input, forwarding IDs to the delivery base with remapping off.
 */
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Tablet Encode tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TabletEncodeTaskCreationData : SessionDeliveryTaskCreationData
    {
        public TabletEncodeTaskCreationData(int sessionId, int affiliationId, int deliveryId)
            : base(sessionId, affiliationId, deliveryId, default, false)
        {
        }

        /// <summary>
        /// Lacks DataMember, so data contract serialization leaves it out.
        /// </summary>
        public object DeliveryTimeline { get; set; }
    }
}
