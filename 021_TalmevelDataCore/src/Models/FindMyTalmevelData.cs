/*
 * Bundles an account's identifiers, site addresses, a display name, email domains, two listing
 * flags, branding strings and an update time into one data-contract object. Every value lives in a
 * private [DataMember] field, and the public properties only copy to and from those fields, so
 * serialization sees the fields while code sees the properties. Nothing ties the fields together:
 * both listing flags may be true at once, and neither URL is derived from the other.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class FindMyTalmevelData
    {
        [DataContract]
        public class FindMyTalmevelDataExtendedProperties
        {
        }
        
        /// <summary>
        /// This is set only when the object is constructed; DataContractSerializer skips
        /// initializers, so a deserialized object gets this from the data, or null if it is
        /// missing.
        /// </summary>
        [DataMember]
        FindMyTalmevelDataExtendedProperties extendedProperties = new FindMyTalmevelDataExtendedProperties();
        public FindMyTalmevelData.FindMyTalmevelDataExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        //field declarations
        [DataMember]
        private int ? _DeployedAccountInfoId;
        /// <summary>
        /// Without a Name on the attribute, the serialized member name is the field name itself,
        /// underscore included, so renaming any of these fields changes the serialized shape and
        /// breaks reading data written earlier.
        /// </summary>
        [DataMember]
        private string _AccountId;
        /// <summary>
        /// With no Order set, DataContractSerializer writes members in alphabetical order of their
        /// names, not in the declaration order seen here.
        /// </summary>
        [DataMember]
        private string _SiteUrl;
        [DataMember]
        private string _FullSiteUrl;
        [DataMember]
        private string _SiteFriendlyName;
        [DataMember]
        private string _EmailDomains;
        /// <summary>
        /// These two flags are stored separately, and neither setter reads or changes the other, so
        /// callers that want them consistent must set both.
        /// </summary>
        [DataMember]
        private bool _IsUnlistedInFindMyTalmevel;
        [DataMember]
        private bool _NoFindMyTalmevel;
        /// <summary>
        /// Branding values are opaque strings here: no format is checked, and null or empty passes
        /// straight through.
        /// </summary>
        [DataMember]
        private string _BrandingAccentColor;
        [DataMember]
        private string _BrandingEmbedLogo;
        [DataMember]
        private string _BrandingFavIcon;
        [DataMember]
        private string _BrandingLargeLogo;
        [DataMember]
        private string _BrandingSmallLogo;
        [DataMember]
        private string _BrandingSquareLogo;
        /// <summary>
        /// DateTimeOffset keeps its own offset, so unlike the DateTime members of the analytics
        /// types nothing needs to be marked as UTC; an unset value is DateTimeOffset.MinValue with
        /// a zero offset.
        /// </summary>
        [DataMember]
        private DateTimeOffset _Updated;
        
        //property getters and setters
        public int ? DeployedAccountInfoId
        {
            get
            {
               // Null is a legal value here and is returned as is; callers must check HasValue
               // before using .Value.
               return _DeployedAccountInfoId;
            }
            set
            {
                _DeployedAccountInfoId = value;
            }
        }
        
        public string AccountId
        {
            get
            {
               return _AccountId;
            }
            set
            {
                _AccountId = value;
            }
        }
        
        public string SiteUrl
        {
            get
            {
               return _SiteUrl;
            }
            set
            {
                _SiteUrl = value;
            }
        }
        
        public string FullSiteUrl
        {
            get
            {
               return _FullSiteUrl;
            }
            set
            {
                _FullSiteUrl = value;
            }
        }
        
        public string SiteFriendlyName
        {
            get
            {
               return _SiteFriendlyName;
            }
            set
            {
                _SiteFriendlyName = value;
            }
        }
        
        public string EmailDomains
        {
            get
            {
               return _EmailDomains;
            }
            set
            {
                _EmailDomains = value;
            }
        }
        
        public bool IsUnlistedInFindMyTalmevel
        {
            get
            {
               return _IsUnlistedInFindMyTalmevel;
            }
            set
            {
                _IsUnlistedInFindMyTalmevel = value;
            }
        }
        
        public bool NoFindMyTalmevel
        {
            get
            {
               return _NoFindMyTalmevel;
            }
            set
            {
                _NoFindMyTalmevel = value;
            }
        }
        
        public string BrandingAccentColor
        {
            get
            {
               return _BrandingAccentColor;
            }
            set
            {
                _BrandingAccentColor = value;
            }
        }
        
        public string BrandingEmbedLogo
        {
            get
            {
               return _BrandingEmbedLogo;
            }
            set
            {
                _BrandingEmbedLogo = value;
            }
        }
        
        public string BrandingFavIcon
        {
            get
            {
               return _BrandingFavIcon;
            }
            set
            {
                _BrandingFavIcon = value;
            }
        }
        
        public string BrandingLargeLogo
        {
            get
            {
               return _BrandingLargeLogo;
            }
            set
            {
                _BrandingLargeLogo = value;
            }
        }
        
        public string BrandingSmallLogo
        {
            get
            {
               return _BrandingSmallLogo;
            }
            set
            {
                _BrandingSmallLogo = value;
            }
        }
        
        public string BrandingSquareLogo
        {
            get
            {
               return _BrandingSquareLogo;
            }
            set
            {
                _BrandingSquareLogo = value;
            }
        }
        
        public DateTimeOffset Updated
        {
            get
            {
               return _Updated;
            }
            set
            {
                _Updated = value;
            }
        }
        
    }
}
