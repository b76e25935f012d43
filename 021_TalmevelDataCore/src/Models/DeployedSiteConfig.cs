/*
 * Carries one site's deployed configuration as a serializable data contract. Each value is a
 * private [DataMember] field behind a property that only reads or writes it. Most flags are
 * nullable Booleans, so null can stand apart from an explicit false. Lists of languages and
 * provider types are single strings, and this class neither splits them nor checks their format.
 * The serialized names follow the field names, so the property names can change without changing
 * the wire format.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for SiteConfig item.
    /// </summary>
	[DataContract]
	public class DeployedSiteConfig
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public DeployedSiteConfigExtendedProperties ExtendedProperties
        {
	        get
	        {
		        return extendedProperties;
	        }
	        set
	        {
		        extendedProperties = value;
	        }
        }

		#region Private Members
        /// <summary>
        /// The initializer runs only when the object is created with new. Deserialization fills
        /// this field from the payload, and the setter accepts null.
        /// </summary>
        [DataMember]
        private DeployedSiteConfigExtendedProperties extendedProperties = new DeployedSiteConfigExtendedProperties();
		[DataMember]
		private String _AccountId;
		[DataMember]
		private String _SiteUrl;
		[DataMember]
		private String _SiteConfig;
		[DataMember]
		private String _ServerVersion;
		[DataMember]
		private String _SOLRUrl;
		/// <summary>
		/// The field is spelled _siteNames with a lower-case s, and that spelling is the serialized
		/// member name. Renaming it to match its neighbours would change the wire format.
		/// </summary>
		[DataMember]
		private String _siteNames;
		/// <summary>
		/// Null here means no update value has been set. The number is stored as given, with no
		/// conversion.
		/// </summary>
		[DataMember]
		private Double? _Updated;
		[DataMember]
		private String _IdentityProviderTypes;
		[DataMember]
		private Boolean? _VecsysASREnabled;
		/// <summary>
		/// Unlike the other enable flags, _NuanceASREnabled is a plain Boolean. It can never be
		/// null and reads as false when never set or when absent from a payload.
		/// </summary>
		[DataMember]
		private Boolean _NuanceASREnabled;
		[DataMember]
		private Boolean? _OCREnabled;
		/// <summary>
		/// The language settings are free-form strings that pass through unchanged. Any parsing of
		/// them is left to the callers.
		/// </summary>
		[DataMember]
		private String _ASRLanguages;
		[DataMember]
		private String _OCRLanguages;
		[DataMember]
		private String _DefaultContentLanguages;
		[DataMember]
		private Boolean? _HiveEnabled;
		[DataMember]
		private String _HiveFlowplayerPluginTechOrder;
		[DataMember]
		private Boolean? _KollectiveEnabled;
		[DataMember]
		private String _ExternalProviderTypes;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="DeployedSiteConfig"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class DeployedSiteConfigExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String AccountId
		{
			get { return _AccountId; }
			set { _AccountId = value; }
		}
		
		public String SiteUrl
		{
			get { return _SiteUrl; }
			set { _SiteUrl = value; }
		}
		
		public String SiteConfig
		{
			get { return _SiteConfig; }
			set { _SiteConfig = value; }
		}
		
		public String ServerVersion
		{
			get { return _ServerVersion; }
			set { _ServerVersion = value; }
		}
		
		public String SOLRUrl
		{
			get { return _SOLRUrl; }
			set { _SOLRUrl = value; }
		}
		
		public String SiteNames
		{
			get { return _siteNames; }
			set { _siteNames = value; }
		}
		
		public Double? Updated
		{
			get { return _Updated; }
			set { _Updated = value; }
		}
		
		public String IdentityProviderTypes
		{
			get { return _IdentityProviderTypes; }
			set { _IdentityProviderTypes = value; }
		}
		
		public Boolean? VecsysASREnabled
		{
			get { return _VecsysASREnabled; }
			set { _VecsysASREnabled = value; }
		}
		
		public Boolean NuanceASREnabled
		{
			get { return _NuanceASREnabled; }
			set { _NuanceASREnabled = value; }
		}
		
		public Boolean? OCREnabled
		{
			get { return _OCREnabled; }
			set { _OCREnabled = value; }
		}
		
		public String ASRLanguages
		{
			get { return _ASRLanguages; }
			set { _ASRLanguages = value; }
		}
		
		public String OCRLanguages
		{
			get { return _OCRLanguages; }
			set { _OCRLanguages = value; }
		}
		
		public String DefaultContentLanguages
		{
			get { return _DefaultContentLanguages; }
			set { _DefaultContentLanguages = value; }
		}
		
		public Boolean? HiveEnabled
		{
			get { return _HiveEnabled; }
			set { _HiveEnabled = value; }
		}
		
		public String HiveFlowplayerPluginTechOrder
		{
			get { return _HiveFlowplayerPluginTechOrder; }
			set { _HiveFlowplayerPluginTechOrder = value; }
		}
		
		public Boolean? KollectiveEnabled
		{
			get { return _KollectiveEnabled; }
			set { _KollectiveEnabled = value; }
		}
		
		public String ExternalProviderTypes
		{
			get { return _ExternalProviderTypes; }
			set { _ExternalProviderTypes = value; }
		}
		
		#endregion //Public Properties
	}
}
