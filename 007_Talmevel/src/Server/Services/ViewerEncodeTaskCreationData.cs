using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Viewer Encode Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ViewerEncodeTaskCreationData : SessionDeliveryTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public ViewerEncodeTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, 0, default, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Constructor for ViewerEncodeTaskCreationData.
        /// </summary>
        /// <param name="sessionId">Associated session (DB ID).</param>
        /// <param name="affiliationId">Associated university (DB ID).</param>
        /// <param name="deliveryId">Associated delivery (DB ID).</param>
        /// <param name="deliveryPublicId">Associated event target (viewer zip) (DB ID).</param>
        /// <param name="taskTypeRemappingSupported">Whether task type remapping is supported.</param>
        public ViewerEncodeTaskCreationData(int sessionId, int affiliationId, int deliveryId, Guid deliveryPublicId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, deliveryId, deliveryPublicId, taskTypeRemappingSupported)
        {
            // Set again after the base call with the same value, so this property does not depend
            // on what the base constructor stores.
            this.DeliveryPublicId = deliveryPublicId;
        }

        /// <summary>
        /// Gets or sets the Delivery Timeline.
        /// </summary>
        public object DeliveryTimeline { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to do a fast podcast encode.
        /// </summary>
        [DataMember]
        public bool DoFastPodcastEncode { get; set; }

        /// <summary>
        /// Carried through data contract serialization so it survives deserialization.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicId { get; set; }
    }
}
