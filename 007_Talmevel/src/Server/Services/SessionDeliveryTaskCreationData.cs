/*
 * Session creation data extended with a delivery id and an experiment public id, which is never
 * null. The delete-encodings creation data derives from this type.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class SessionDeliveryTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Passes only zero ids and omits the experiment id, so that id ends up as Guid.Empty.
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", error: true)]
        public SessionDeliveryTaskCreationData(bool taskTypeRemappingSupported) : this(sessionId: 0, affiliationId: 0, deliveryId: 0, taskTypeRemappingSupported: taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Unlike its base, the remapping flag defaults to true when the caller leaves it out.
        /// </summary>
        public SessionDeliveryTaskCreationData(
            int sessionId,
            int affiliationId,
            int deliveryId,
            Guid? experimentEntityPublicId = null,
            bool taskTypeRemappingSupported = true
        ) : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
            this.DeliveryId = deliveryId;
            // A null experiment id is stored as Guid.Empty, so the property never holds null; for
            // example, calling with just the three ids gives an empty Guid here.
            this.ExperimentEntityPublicId = experimentEntityPublicId ?? Guid.Empty;
        }

        /// <summary>
        /// Name of the Delivery being completed
        /// </summary>
        [DataMember]
        public int DeliveryId { get; set; }

        /// <summary>
        /// The EntityPublicId for an associated Experiment, or <see cref="Guid.Empty"/> if there is no associated Experiment.
        /// </summary>
        [DataMember]
        public Guid ExperimentEntityPublicId { get; set; }
    }
}
