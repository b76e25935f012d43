using System;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// A DTO for brands
    /// </summary>
    [DataContract]
    public class ArchivalBrand : VersionableContract
    {
        /// <summary>
        /// The Id of this brand in db
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The PublicId of this brand
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// The accent color for this brand
        /// </summary>
        [DataMember]
        public string AccentColor { get; set; }

        /// <summary>
        /// The logo url to use for non framed pages
        /// </summary>
        [DataMember]
        public string WebLogoUrl { get; set; }

        /// <summary>
        /// The logo url to use for viewer pages
        /// </summary>
        [DataMember]
        public string ViewerLogoUrl { get; set; }

        /// <summary>
        /// The logo url to use for embed pages
        /// </summary>
        [DataMember]
        public string EmbedLogoUrl { get; set; }

        /// <summary>
        /// The favicon url for this brand
        /// </summary>
        [DataMember]
        public string FaviconUrl { get; set; }

        /// <summary>
        /// The square logo url for this brand
        /// </summary>
        [DataMember]
        public string SquareLogoUrl { get; set; }

        /// <summary>
        /// Contructor to create a brand transfer object
        /// </summary>
        public ArchivalBrand(int id, Guid publicId, string accentColor, string webLogoUrl, string viewerLogoUrl, string embedLogoUrl, string squareLogoUrl, string faviconUrl)
        {
            // Fields are copied exactly as passed; nothing is validated, so null URLs or an empty
            // accent color travel through unchanged.
            this.Id = id;
            this.PublicId = publicId;
            this.AccentColor = accentColor;
            this.WebLogoUrl = webLogoUrl;
            this.ViewerLogoUrl = viewerLogoUrl;
            this.EmbedLogoUrl = embedLogoUrl;
            // The parameter order puts squareLogoUrl before faviconUrl, the reverse of the
            // property order, so callers must match the signature rather than the class layout.
            this.SquareLogoUrl = squareLogoUrl;
            this.FaviconUrl = faviconUrl;
        }
    }
}
