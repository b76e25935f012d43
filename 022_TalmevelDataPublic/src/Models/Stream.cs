using Talmevel.Data.Public.Attributes;
using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a media stream
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Stream : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "Stream". It shares its name with System.IO.Stream, so files importing
        /// System.IO need qualified names.
        /// </summary>
        public static readonly string ClassName = typeof(Stream).Name;

        /// <summary>
        /// Assigns the "Stream" TypeName that IsType matches.
        /// </summary>
        public Stream()
            : base(ClassName)
        {
        }

        /// <summary>
        /// The URL to view this stream
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The HTTP URL to view this stream
        /// </summary>
        public string HttpUrl { get; set; }

        /// <summary>
        /// Gets or sets the AbsoluteStart (milliseconds) for this stream
        /// Relative to the session start time, how many milliseconds after session start this stream begins
        /// </summary>
        public long AbsoluteStart { get; set; }

        /// <summary>
        /// The duration (in milliseconds) of this stream
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// Gets or sets whether this stream is the primary video stream
        /// </summary>
        public bool IsPrimary { get; set; }

        /// <summary>
        /// Gets or sets the base URL for retrieving thumbnails.
        /// </summary>
        public string ThumbnailUrlBase { get; set; }

        /// <summary>
        /// Gets or sets the interval in milliseconds between thumbnails in the thumbnail manifest.
        /// </summary>
        public long? ThumbnailInterval { get; set; }

        /// <summary>
        /// Gets or sets the stream's content type.
        /// </summary>
        public StreamContentType Type { get; set; }

        /// <summary>
        /// Gets or sets the virtual reality type of the media stream. 
        /// </summary>
        public MediaVRType VRType { get; set; }

        /// <summary>
        /// Gets or sets whether to normalize the audio levels.
        /// </summary>
        public bool NormalizeVolume { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison against "Stream". A null argument returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws NullReferenceException.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
