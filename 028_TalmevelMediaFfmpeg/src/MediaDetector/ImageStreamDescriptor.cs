namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    using System.Diagnostics.CodeAnalysis;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    using Talmevel.Common;
    using Talmevel.Numerics.Int2;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

    /// <summary>
    /// The FFmpeg object model implementation for an image file stream
    /// </summary>
    public class ImageStreamDescriptor : BaseStreamDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageStreamDescriptor" /> class
        /// </summary>
        public ImageStreamDescriptor() : base(StreamDescriptorType.Image)
        {
        }

        #region  Video
        /// <summary>
        /// Gets or sets the image width
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets image height
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// Gets a value representing pixel size of the image stream descriptor.
        /// </summary>
        public Size ImageSize => new Size(this.Width, this.Height);
        #endregion
    }
}
