using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// This object contains caption upload information.
    /// </summary>
    public class CaptionUpload
    {
        /// <summary>
        /// A flag for whether the caption upload is based off the edited session or not.
        /// </summary>
        [PublicModelDocumentation(
            "UseEditedSessionTimes",
            Description = "A flag to indicate if the caption timestamps are based off of the edited session or not.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool? UseEditedSessionTimes { get; set; }

        /// <summary>
        /// The id of the stream that the caption upload is being uploaded.
        /// </summary>
        [PublicModelDocumentation(
            "StreamId",
            Description = "The ID of the stream to upload the captions to.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? StreamId { get; set; }
    }
}
