using System;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Parsed contents of the ExtendedInfo of the ScheduledRecording object.
    /// </summary>
    public class SimpleRecordingExtendedInfo
    {
        /// <summary>
        /// This is read from "srPublicId". A missing or unparsable value makes the whole parse
        /// fail.
        /// </summary>
        public Guid PublicId { get; set; }

        /// <summary>
        /// This is Guid.Empty when the "srDeliveryId" key is absent.
        /// </summary>
        public Guid DeliveryId { get; set; }

        /// <summary>
        /// This is null when the "srMediaSettings" key is absent or its nested string fails to
        /// deserialize.
        /// </summary>
        public RecordingMediaSettings MediaSettings { get; set; }
    }
}
