using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{

    /// <summary>
    /// The encoding used for device thumbnails.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data" )]
    public enum DeviceThumbnailFormat
    {
        /// <summary>
        /// Thumbnails are disabled.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Audio histogram.
        /// </summary>
        [EnumMember]
        AudioHist = 1,

        /// <summary>
        /// Video monitor.
        /// </summary>
        [EnumMember]
        VideoJpeg = 2
    }
}
