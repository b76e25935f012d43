using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Container for preview data associated with a device
    /// </summary>
    public class RemoteRecorderDevicePreview
    {
        /// <summary>
        /// The image format of the audio preview
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DeviceThumbnailFormat AudioFormat { get; set; }

        /// <summary>
        /// A base 64 encoded image for an audio level device
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string AudioPreviewData { get; set; }

        /// <summary>
        /// The image format of the video preview
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DeviceThumbnailFormat VideoFormat { get; set; }

        /// <summary>
        /// A base 64 encoded image for a video device
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string VideoPreviewData { get; set; }

        /// <summary>
        /// Gets or sets what stream the preview data is for 
        /// If this data is null, the preview is for the audio source associated with a monitor,
        /// which may be different then the AudioPreviewData portion because it is a visual representation of the levels
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? StreamID { get; set; }
    }
}
