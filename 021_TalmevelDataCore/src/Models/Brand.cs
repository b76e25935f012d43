using System;
using Talmevel.Common;
using Talmevel.Data.Public.Models;
using Talmevel.Shared;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a record in the Brand table
    /// </summary>
    [DataContract]
    public class Brand
    {
        /// <summary>
        /// The maximum url length that can be stored in the brand database
        /// </summary>
        public static readonly int MaxUrlLength = 255;

        [DataMember]
        private BrandExtendedProperties extendedProperties = new BrandExtendedProperties();
        public BrandExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// PublicId
        /// </summary>
        [DataMember]
        private Guid _PublicId;
        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// AccentColor
        /// </summary>
        [DataMember]
        private string _AccentColor;
        public string AccentColor
        {
            get { return _AccentColor; }
            set { _AccentColor = value; }
        }

        /// <summary>
        /// WebLogoUrl
        /// </summary>
        [DataMember]
        private string _WebLogoUrl;
        public string WebLogoUrl
        {
            get { return _WebLogoUrl; }
            set { _WebLogoUrl = value; }
        }

        /// <summary>
        /// ViewerLogoUrl
        /// </summary>
        [DataMember]
        private string _ViewerLogoUrl;
        public string ViewerLogoUrl
        {
            get { return _ViewerLogoUrl; }
            set { _ViewerLogoUrl = value; }
        }

        /// <summary>
        /// EmbedLogoUrl
        /// </summary>
        [DataMember]
        private string _EmbedLogoUrl;
        public string EmbedLogoUrl
        {
            get { return _EmbedLogoUrl; }
            set { _EmbedLogoUrl = value; }
        }

        /// <summary>
        /// SquareLogoUrl
        /// </summary>
        [DataMember]
        private string _SquareLogoUrl;
        public string SquareLogoUrl
        {
            get { return _SquareLogoUrl; }
            set { _SquareLogoUrl = value; }
        }

        /// <summary>
        /// FaviconUrl
        /// </summary>
        [DataMember]
        private string _FaviconUrl;
        public string FaviconUrl
        {
            get { return _FaviconUrl; }
            set { _FaviconUrl = value; }
        }

        /// <summary>
        /// CaptureDefaultBackgroundUrl
        /// </summary>
        [DataMember]
        private string _CaptureDefaultBackgroundUrl;
        public string CaptureDefaultBackgroundUrl
        {
            get { return _CaptureDefaultBackgroundUrl; }
            set { _CaptureDefaultBackgroundUrl = value; }
        }

        /// <summary>
        /// Returns this brands file path, relative to the affiliation content directory
        /// </summary>
        /// <param name="affiliationId">Affiliation PublicID of the brand</param>
        /// <param name="departmentId">Department PublicID of the brand, or null if the brand is an affiliation brand</param>
        /// <returns>this brands file path</returns>
        public static string GetFileDirectory(Guid affiliationId, Guid? departmentId)
        {
            // With no department, the path is just the affiliation id. With a department, it nests
            // as affiliation/department, giving each department its own folder under its
            // affiliation.
            string brandFile = departmentId != null ? Win32.SecurePathCombine(affiliationId.ToString(), departmentId.Value.ToString()) : affiliationId.ToString();
            // Both joins go through SecurePathCombine, so the final path stays rooted at the
            // branding directory.
            return Win32.SecurePathCombine(Constants.BrandingDirectory, brandFile);
        }

        /// <summary>
        /// These properties lack DataMember attributes inside a DataContract type, so they are not
        /// serialized.
        /// </summary>
        [DataContract]
        public class BrandExtendedProperties
        {
            /// <summary>
            /// affiliation id associated with this brand
            /// </summary>
            public Guid AffiliationPublicId { get; set; }

            /// <summary>
            /// department id associated with this brand
            /// </summary>
            public Guid? DepartmentPublicId { get; set; }
        }
    }
}
