using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Convert to On Demand Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ConvertToOnDemandTaskCreationData : SessionDeliveryTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public ConvertToOnDemandTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, 0, default, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// The delivery public ID goes to the base and is also kept on this type's own serialized
        /// property.
        /// </summary>
        public ConvertToOnDemandTaskCreationData(int sessionId, int affiliationId, int deliveryId, Guid deliveryPublicId, int streamId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, deliveryId, deliveryPublicId, taskTypeRemappingSupported)
        {
            // Database stream ID, stored as an int, not a Guid.
            this.StreamId = streamId;
            // Kept here so it is carried in this type's data contract.
            this.DeliveryPublicId = deliveryPublicId;
        }

        /// <summary>
        /// Serialized name is DeliveryPublicId.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicId { get; set; }

        /// <summary>
        /// Gets or sets the Stream ID.
        /// </summary>
        [DataMember]
        public int StreamId { get; set; }
    }
}
