/*
 * Describes one delivery's archive state in one of two shapes: restorable with no restoration
 * under way, or a restoration already requested, which forces IsRestorable false and fills both
 * restoration times.
 */
using System;
using NJsonSchema.Annotations;

namespace Talmevel.Data.Public.Models
{
    public class DeliveryArchiveStatus
    {
        public Guid DeliveryId { get; set; }
        public string DeliveryName { get; set; }
        /// <summary>
        /// Start time may be null in either constructor.
        /// </summary>
        public DateTime? DeliveryStartTime { get; set; }
        public string DeliveryThumbnailUrl { get; set; }
        public Boolean IsRestorable { get; set; }
        public DateTime? ArchiveRestorationRequestTime { get; set; }
        /// <summary>
        /// The constructors set both restoration times together or leave both null, never just one.
        /// </summary>
        public DateTime? ArchiveRestorationEstimatedCompletionTime { get; set; }

        /// <summary>
        /// Constructor for DeliveryArchiveStatus
        /// </summary>
        public DeliveryArchiveStatus(Guid deliveryId, string deliveryName, DateTime? startTime, string deliveryThumbnailUrl, Boolean isRestorable)
        {
            DeliveryId = deliveryId;
            DeliveryName = deliveryName;
            DeliveryStartTime = startTime;
            DeliveryThumbnailUrl = deliveryThumbnailUrl;
            IsRestorable = isRestorable;
            // Null restoration times mark that no restoration request exists for this delivery.
            ArchiveRestorationRequestTime = null;
            ArchiveRestorationEstimatedCompletionTime = null;
        }

        /// <summary>
        /// Constructor for DeliveryArchiveStatus
        /// </summary>
        public DeliveryArchiveStatus(Guid deliveryId, string deliveryName, DateTime? startTime, string deliveryThumbnailUrl, DateTime archiveRestorationRequestTime, DateTime archiveRestorationEstimatedCompletionTime)
        {
            DeliveryId = deliveryId;
            DeliveryName = deliveryName;
            DeliveryStartTime = startTime;
            DeliveryThumbnailUrl = deliveryThumbnailUrl;
            // This constructor takes no restorability flag, so a requested restoration always
            // reports IsRestorable as false.
            IsRestorable = false;
            ArchiveRestorationRequestTime = archiveRestorationRequestTime;
            ArchiveRestorationEstimatedCompletionTime = archiveRestorationEstimatedCompletionTime;
        }
    }
}
