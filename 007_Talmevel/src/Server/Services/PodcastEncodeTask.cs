using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Podcast Encode Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class PodcastEncodeTaskCreationData : SessionDeliveryTaskCreationData
    {
        /// <summary>
        /// The delivery public ID is passed to the base and also kept on this type's own serialized
        /// property.
        /// </summary>
        public PodcastEncodeTaskCreationData(int sessionId, int affiliationId, int deliveryId, Guid deliveryPublicId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, deliveryId, deliveryPublicId, taskTypeRemappingSupported)
        {
            // Stored here so it travels with this type's own data contract.
            this.DeliveryPublicId = deliveryPublicId;
        }

        /// <summary>
        /// Declared as object, so any runtime type put here must be known to the serializer.
        /// </summary>
        [DataMember]
        public object DeliveryTimeline { get; set; }

        /// <summary>
        /// Serialized name is DeliveryPublicId.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicId { get; set; }
    }

    /// <summary>
    /// Adds TranscriptionRequestId, which has no DataMember and is therefore not serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TranscriptionPodcastEncodeTaskCreationData : PodcastEncodeTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests.
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public TranscriptionPodcastEncodeTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, 0, default, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Gets or sets the DB ID of the associated transcription request, if any.
        /// </summary>
        public int TranscriptionRequestId { get; set; }

        /// <summary>
        /// Does not set TranscriptionRequestId, so it stays 0 until assigned.
        /// </summary>
        public TranscriptionPodcastEncodeTaskCreationData(int sessionId, int affiliationId, int deliveryId, Guid deliveryPublicId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, deliveryId, deliveryPublicId, taskTypeRemappingSupported)
        {
        }
    }
}
