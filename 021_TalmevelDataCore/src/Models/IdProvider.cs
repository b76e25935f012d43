using System;
using System.Collections.Generic;
using System.Reflection;
using Talmevel.Common.Helpers;
using System.Runtime.Serialization;
using System.Linq;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// ID Provider (Authentication Server) object divorced from DAL concerns
    /// </summary>
    [DataContract]
    public class IdProvider
    {
		public static readonly IList<string> unCleanedParts = new List<string>{
			"ExtendedProperties",
			"LifeCycleState",
			"LifeCycleStateChangeDate",
			"AffiliationDescriptor",
			"IdProviderSamlAttributeMappings",
			"TermID",
			"ID"
		};
		public static readonly IList<IdProviderType> samlBackedTypes = new List<IdProviderType>
		{
			IdProviderType.SAML20,
			IdProviderType.SharePoint,
			IdProviderType.Jive,
			IdProviderType.Salesforce
		};

		private static readonly IList<IdProviderType> NotInternalOrActiveDirectory = new List<IdProviderType>
		{
			IdProviderType.Other,
			IdProviderType.Blackboard,
			IdProviderType.Moodle,
			IdProviderType.Sakai,
			IdProviderType.SAML20,
			IdProviderType.Canvas,
			IdProviderType.BLTI,
			IdProviderType.Desire2Learn,
			IdProviderType.SharePoint,
			IdProviderType.Jive,
			IdProviderType.Salesforce,
			IdProviderType.BlackboardUltra
		};

		public static Dictionary<string, IList<IdProviderType>> UsingIdProviderTypesList = new Dictionary<string, IList<IdProviderType>>();

		private static void SetupUsingIdProviderTypesList(IdProvider instance)
		{
			lock (UsingIdProviderTypesList)
			{
				if (UsingIdProviderTypesList.Count == 0)
				{
					/* Any type */
					UsingIdProviderTypesList.Add("Name", null);
					UsingIdProviderTypesList.Add("Description", null);
					UsingIdProviderTypesList.Add("IsDefaultProvider", null);
					UsingIdProviderTypesList.Add("IdProviderType", null);
					UsingIdProviderTypesList.Add("ApplicationKey", null);
					UsingIdProviderTypesList.Add("SandboxCreationType", null);

					/* search on ServerName */
					UsingIdProviderTypesList.Add("ServerName", new List<IdProviderType>
					{
						IdProviderType.Sakai,
						IdProviderType.SharePoint,
						IdProviderType.Jive,
						IdProviderType.Salesforce,
						IdProviderType.BlackboardUltra
					});

					/* search on BouncePageUrl */
					UsingIdProviderTypesList.Add("BouncePageUrl", new List<IdProviderType>
					{
						IdProviderType.Blackboard,
						IdProviderType.Moodle,
						IdProviderType.SAML20,
						IdProviderType.Canvas,
						IdProviderType.Desire2Learn,
						IdProviderType.SharePoint,
						IdProviderType.Jive,
						IdProviderType.Salesforce,
						IdProviderType.BLTI,
						IdProviderType.Other,
						IdProviderType.GoogleSSO
					});
					UsingIdProviderTypesList.Add("BouncePageBlocksIframes", NotInternalOrActiveDirectory);

					/* ClientSecret, ClientId - Used in Canvas */
					UsingIdProviderTypesList.Add("ClientId", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.SharePoint, IdProviderType.Jive, IdProviderType.BlackboardUltra, IdProviderType.GoogleSSO });
					UsingIdProviderTypesList.Add("ClientSecret", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.SharePoint, IdProviderType.Jive, IdProviderType.BlackboardUltra, IdProviderType.GoogleSSO });

					/* Role mapping  - used in Desire2Learn, Canvas, BlackboardUltra, and Blackboard */
					UsingIdProviderTypesList.Add("RoleMappings", new List<IdProviderType>{ IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra, IdProviderType.Blackboard});

					/* BltiToolText */
					UsingIdProviderTypesList.Add("BltiToolText", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra });

					/* PrependTermNameToFolderName */
					UsingIdProviderTypesList.Add("PrependTermNameToFolderName", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn });

					/* CreateFoldersWhenBulkProvisioning */
					UsingIdProviderTypesList.Add("CreateFoldersWhenBulkProvisioning", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra });

					/* CreateFoldersWhenLoggingIn */
					UsingIdProviderTypesList.Add("CreateFoldersWhenLoggingIn", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra });

					/* SyncActiveCoursesOnly */
					UsingIdProviderTypesList.Add("SyncActiveCoursesOnly", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn });

					/* AreBltiLinksDisabledByDefault */
					UsingIdProviderTypesList.Add("AreBltiLinksDisabledByDefault", new List<IdProviderType> { IdProviderType.Canvas });

					/* IsEditorToolEnabled */
					UsingIdProviderTypesList.Add("IsEditorToolEnabled", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra });

					/* AdminToken */
					UsingIdProviderTypesList.Add("AdminToken", new List<IdProviderType> { IdProviderType.Canvas });

					/* AccountIds */
					UsingIdProviderTypesList.Add("AccountIds", new List<IdProviderType> { IdProviderType.Canvas });

					/* PreventRevocationNotExistingExternalId */
					UsingIdProviderTypesList.Add("PreventRevocationNotExistingExternalId", new List<IdProviderType> { IdProviderType.Canvas });

					/* AdminDesire2Learn - AdminId */
					UsingIdProviderTypesList.Add("AdminId", new List<IdProviderType> { IdProviderType.Desire2Learn });

					/* AdminDesire2Learn - AdminKey */
					UsingIdProviderTypesList.Add("AdminKey", new List<IdProviderType> { IdProviderType.Desire2Learn });

					/* Desire2Learn - OrgUnitIds */
					UsingIdProviderTypesList.Add("OrgUnitIds", new List<IdProviderType> { IdProviderType.Desire2Learn });

					/* Desire2Learn - SkipSyncingAllMembershipsOnBltiLogin */
					UsingIdProviderTypesList.Add("SkipSyncingAllMembershipsOnBltiLogin", new List<IdProviderType> { IdProviderType.Desire2Learn, IdProviderType.Sakai, IdProviderType.BLTI, IdProviderType.Other, IdProviderType.Blackboard, IdProviderType.BlackboardUltra });

					/* Desire2Learn - PrependCourseCodeToFolderName */
					UsingIdProviderTypesList.Add("PrependCourseCodeToFolderName", new List<IdProviderType> { IdProviderType.Desire2Learn, IdProviderType.Canvas, IdProviderType.BlackboardUltra });

					UsingIdProviderTypesList.Add("CreateFoldersParent", NotInternalOrActiveDirectory);

					UsingIdProviderTypesList.Add("DoFederatedLogout", new List<IdProviderType> { IdProviderType.Blackboard, IdProviderType.SAML20, IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.Salesforce, IdProviderType.BlackboardUltra });

					UsingIdProviderTypesList.Add("GrantAccessToCopiedContent", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn });
					UsingIdProviderTypesList.Add("LogoutUrl", new List<IdProviderType>{ IdProviderType.Blackboard, IdProviderType.SAML20, IdProviderType.BlackboardUltra });
					UsingIdProviderTypesList.Add("PublicKey", samlBackedTypes);
					UsingIdProviderTypesList.Add("SamlIssuer", samlBackedTypes);
					UsingIdProviderTypesList.Add("SamlAuthnRequestCertName", samlBackedTypes);
					UsingIdProviderTypesList.Add("SamlAssertionEncryptionCertName", samlBackedTypes);

					UsingIdProviderTypesList.Add("SamlEntityId", samlBackedTypes);
					UsingIdProviderTypesList.Add("SamlSkewToleranceInSeconds", samlBackedTypes);
					UsingIdProviderTypesList.Add("GroupAccessRestriction", samlBackedTypes);
					UsingIdProviderTypesList.Add("UserGroupWhitelist", samlBackedTypes);
					UsingIdProviderTypesList.Add("NoAccessLink", samlBackedTypes);
					UsingIdProviderTypesList.Add("AutoCreateNewGroups", samlBackedTypes);
					UsingIdProviderTypesList.Add("PassSAMLRelayStateViaRPID", samlBackedTypes);
					UsingIdProviderTypesList.Add("RelayStateParameterNameForBouncePageRequests", samlBackedTypes);
					UsingIdProviderTypesList.Add("EnableSessionEmailsByDefault", samlBackedTypes);
					UsingIdProviderTypesList.Add("HideCustomSchemeInReturnUrl", samlBackedTypes);
					UsingIdProviderTypesList.Add("UnifyAccounts", NotInternalOrActiveDirectory);

					UsingIdProviderTypesList.Add("UseHierarchyAsFolderHierarchy", new List<IdProviderType> { IdProviderType.Desire2Learn, IdProviderType.Canvas });
					UsingIdProviderTypesList.Add("RenameTalmevelFolders", new List<IdProviderType> { IdProviderType.Canvas });
					UsingIdProviderTypesList.Add("BltiUsernameParam", NotInternalOrActiveDirectory);
					UsingIdProviderTypesList.Add("VisibleOnLogin", null);
					UsingIdProviderTypesList.Add("AutoCreateDropbox", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.Moodle, IdProviderType.Blackboard });
					UsingIdProviderTypesList.Add("TermIds", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.BlackboardUltra });
					UsingIdProviderTypesList.Add("SamlPost", samlBackedTypes);
					UsingIdProviderTypesList.Add("SyncOnUnifiedLogins", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra });

					/* These are non-visible fields that are only set and read by Talmevel code */
					UsingIdProviderTypesList.Add("IntegrationModuleVersion", new List<IdProviderType>());
					UsingIdProviderTypesList.Add("IntegrationPlatformVersion", new List<IdProviderType>());
					UsingIdProviderTypesList.Add("IntegrationInfoReportedTime", new List<IdProviderType>());
					UsingIdProviderTypesList.Add("OutcomeServiceUrl", new List<IdProviderType> { });
					UsingIdProviderTypesList.Add("IdProviderSamlAttributeMappings", samlBackedTypes);

					/* Set for all identity providers */
					UsingIdProviderTypesList.Add("PublicId", null);

					/* D2L Course enrollment filtering */
					UsingIdProviderTypesList.Add("OrgUnitTypesToReturn", new List<IdProviderType> { IdProviderType.Desire2Learn });
					UsingIdProviderTypesList.Add("OldestOrgUnitToReturn", new List<IdProviderType> { IdProviderType.Desire2Learn });

					/* SAML 256 bit message support */
					UsingIdProviderTypesList.Add("SamlSha256", samlBackedTypes);

					UsingIdProviderTypesList.Add("ProvisionCourseTemplates", new List<IdProviderType> { IdProviderType.Desire2Learn });

					/* Zoom LTI processing for classroom admins */
					UsingIdProviderTypesList.Add("IsZoomLTIProEnabled", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.Moodle, IdProviderType.BLTI, IdProviderType.Blackboard, IdProviderType.BlackboardUltra, IdProviderType.Sakai });
					UsingIdProviderTypesList.Add("CourseCopyVersion", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra, IdProviderType.Moodle });
					UsingIdProviderTypesList.Add("UseEmailAsUsername", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn });
					UsingIdProviderTypesList.Add("AzureADTenantId", new List<IdProviderType> { IdProviderType.SAML20 });
					UsingIdProviderTypesList.Add("FilterZoomVideosFromCourseCopy", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra, IdProviderType.Moodle });
					UsingIdProviderTypesList.Add("FilterScheduledRecordingsFromCourseCopy", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BlackboardUltra, IdProviderType.Moodle });
					UsingIdProviderTypesList.Add("SendEmailForUnauthorizedAPICall", new List<IdProviderType> { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.BLTI, IdProviderType.Blackboard, IdProviderType.BlackboardUltra, IdProviderType.Sakai });

					/* Email domain - Properties */
					UsingIdProviderTypesList.Add("AllowedEmailDomains", new List<IdProviderType> { IdProviderType.EmailDomain });
					UsingIdProviderTypesList.Add("AuthTokenDurationInMinutes", new List<IdProviderType> { IdProviderType.EmailDomain });

					UsingIdProviderTypesList.Add("ShowIdProviderGroupInShareSearch", null);
				}
			}
		}

        public IdProvider()
        {
			SetupUsingIdProviderTypesList(this);
        }

        /// <summary>
        /// Indicates whether this current idProvider class uses the given property
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>true: the given type using this property, false: otherwise</returns>
        public bool Uses(string propertyName)
        {
			IList<IdProviderType> applicableTypes;
			SetupUsingIdProviderTypesList(this);
			if (!UsingIdProviderTypesList.TryGetValue(propertyName, out applicableTypes))
			{
				throw new ArgumentException(propertyName + " is not a data member of IdProvider.");
			}
			return applicableTypes == null || applicableTypes.Contains(IdProviderType);
        }

		/// <summary>
		/// Whether the specified host name matches the bounce page resource for this id provider or not
		/// </summary>
		/// <param name="hostName">Host name to compare with the bounce page URL</param>
		/// <returns></returns>
		public bool BouncePageMatches( String hostName )
		{
			return !string.IsNullOrEmpty( BouncePageUrl ) && String.Equals( new Uri( BouncePageUrl ).Host, hostName, StringComparison.OrdinalIgnoreCase );
		}

	    /// <summary>
	    /// Returns whether the current provider is one type with a visible login
	    /// </summary>
	    public bool IsLoginAvailable()
	    {
		    bool ret = false;

		    if ( IdProviderType == IdProviderType.Internal || IdProviderType == IdProviderType.ActiveDirectory || IdProviderType == IdProviderType.EmailDomain)
		    {
			    ret = true;
		    }
		    else if ( Uses( "BouncePageUrl" ) )
		    {
			    ret = !String.IsNullOrWhiteSpace( BouncePageUrl );
		    }
		    else if ( Uses( "ServerName" ) )
		    {
			    ret = !String.IsNullOrWhiteSpace( ServerName );
		    }
		    return ret;
	    }

		/// <summary>
		/// Returns whether the current provider can be used for SSO with Talmevel
		/// </summary>
		public bool IsSSOAvailable()
		{
			bool ret = false;

			if ( Uses( "BouncePageUrl" ) )
			{
				ret = !String.IsNullOrWhiteSpace( BouncePageUrl );
			}
			else if ( Uses( "ServerName" ) && IdProviderType != IdProviderType.Sakai )
			{
				ret = !String.IsNullOrWhiteSpace( ServerName );
			}
			return ret;
		}

		/// <summary>
		/// Does the filtering of the identity provider need to be SSL?
		/// </summary>
		public bool RequiresSSL()
		{
			bool ret = false;
			if (IdProviderType == IdProviderType.BlackboardUltra)
			{
				ret = true;
			}
			return ret;
		}

        /// <summary>
        /// Removes fields that are not supported by the given identity provider so that database will store these fields as nulls
		/// Remove leading and trailing white space from fields
        /// </summary>
        public void Cleanup()
        {
			List<PropertyInfo> properties = new List<PropertyInfo>(typeof(IdProvider).GetProperties());
			properties.AddRange(typeof(IdProviderExtendedProperties).GetProperties());
			foreach (PropertyInfo prop in properties)
			{
				CleanupProperty(prop);
			}
			if (Uses("SamlSkewToleranceInSeconds") && SamlSkewToleranceInSeconds < 1)
			{
				SamlSkewToleranceInSeconds = Talmevel.Shared.Constants.DefaultSamlSkewToleranceInSeconds; // If an IDP uses this property but it is below 1 we should set it to the default.
			}
			if (Uses("AuthTokenDurationInMinutes") && AuthTokenDurationInMinutes < 1)
			{
				AuthTokenDurationInMinutes = Talmevel.Shared.Constants.DefaultAuthTokenDurationInMinutes; // If an IDP uses this property but it is below 1 we should set it to the default. 
			}
		}

		/// <summary>
		/// Returns true if the current IDP is using a V2 copier, false if it's using a V1 copier
		/// </summary>
		/// <returns></returns>
		public bool IsCourseCopyV2()
		{
			return CourseCopyVersion == Core.Models.CourseCopyVersion.V2Automatic || CourseCopyVersion == Core.Models.CourseCopyVersion.V2Manual || CourseCopyVersion == Core.Models.CourseCopyVersion.V2TemplateAutomatic;
		}

		/// <summary>
		/// Returns true if the current IDP is using V2 Automatic copy only, false otherwise
		/// </summary>
		/// <returns></returns>
		public bool IsCourseCopyV2Automatic()
		{
			return CourseCopyVersion == Core.Models.CourseCopyVersion.V2Automatic || CourseCopyVersion == Core.Models.CourseCopyVersion.V2TemplateAutomatic;
		}

		/// <summary>
		/// Returns true if the current IDP is using V2 Manual copy only, false otherwise
		/// </summary>
		/// <returns></returns>
		public bool IsCourseCopyV2Manual()
		{
			return CourseCopyVersion == Core.Models.CourseCopyVersion.V2Manual;
		}

		/// <summary>
		/// Returns true if the current IDP is allowed to be copied into an ID Provider using V1 Course Copy, false otherwise
		/// </summary>
		/// <returns></returns>
		public bool CanHaveCourseCopyV1Source()
		{
			return this.IdProviderType == IdProviderType.Canvas && this.GrantAccessToCopiedContent == true;
		}

		/// <summary>
		/// Returns true if the current IDP is using specific D2L enrollment filtering
		/// </summary>
		/// <returns></returns>
		public bool AreD2LEnrollmentsFiltered() {
			return this.IdProviderType == IdProviderType.Desire2Learn && 
				(!string.IsNullOrEmpty(OldestOrgUnitToReturn) || !string.IsNullOrEmpty(OrgUnitTypesToReturn));
		}

		private void CleanupProperty(PropertyInfo prop)
		{
			if (!unCleanedParts.Contains(prop.Name))
			{
				if (!Uses(prop.Name))
				{
					prop.SetValue(this, null);
				}
				else if (prop.PropertyType == typeof(String))
				{
					object value = prop.GetValue(this);
					if (value != null)
					{
						prop.SetValue(this, StringHelpers.CleanString(value.ToString(), true, null));
					}
				}
			}
		}

        [DataContract]
        public class IdProviderExtendedProperties
        {
			public string AffiliationDescriptor { get; set; }
			public List<IdProviderSamlAttributeMapping> IdProviderSamlAttributeMappings { get; set; }
			public string TermID { get; set; }
			public int? ID { get; set; }
        }

		[DataMember]
		private IdProviderExtendedProperties extendedProperties = new IdProviderExtendedProperties();

		public IdProviderExtendedProperties ExtendedProperties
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
		[DataMember]
		private string _Name;
		[DataMember]
		private LifeCycleState _LifeCycleState;
		[DataMember]
		private Nullable<DateTime> _LifeCycleStateChangeDate;
		[DataMember]
		private string _Description;
		[DataMember]
		private bool _IsDefaultProvider;
		[DataMember]
		private IdProviderType _IdProviderType;
		[DataMember]
		private Guid _ApplicationKey;
		[DataMember]
		private SandboxCreation _SandboxCreationType;
		[DataMember]
		private string _ServerName;
		[DataMember]
		private string _BouncePageUrl;
		[DataMember]
		private Nullable<bool> _BouncePageBlocksIframes;
		[DataMember]
		private string _ClientId;
		[DataMember]
		private string _ClientSecret;
		[DataMember]
		private string _RoleMappings;
		[DataMember]
		private string _BltiToolText;
		[DataMember]
		private Nullable<bool> _PrependTermNameToFolderName;
		[DataMember]
		private Nullable<bool> _CreateFoldersWhenBulkProvisioning;
		[DataMember]
		private Nullable<bool> _CreateFoldersWhenLoggingIn;
		[DataMember]
		private Nullable<bool> _SyncActiveCoursesOnly;
		[DataMember]
		private Nullable<bool> _AreBltiLinksDisabledByDefault;
		[DataMember]
		private Nullable<bool> _IsEditorToolEnabled;
		[DataMember]
		private string _AdminToken;
		[DataMember]
		private string _AccountIds;
		[DataMember]
		private Nullable<bool> _PreventRevocationNotExistingExternalId;
		[DataMember]
		private string _AdminId;
		[DataMember]
		private string _AdminKey;
		[DataMember]
		private string _OrgUnitIds;
		[DataMember]
		private Nullable<bool> _SkipSyncingAllMembershipsOnBltiLogin;
		[DataMember]
		private Nullable<bool> _PrependCourseCodeToFolderName;
		[DataMember]
		private Nullable<Guid> _CreateFoldersParent;
		[DataMember]
		private Nullable<bool> _DoFederatedLogout;
		[DataMember]
		private Nullable<bool> _GrantAccessToCopiedContent;
		[DataMember]
		private string _LogoutUrl;
		[DataMember]
		private string _PublicKey;
		[DataMember]
		private string _SamlIssuer;
		[DataMember]
		private string _SamlAuthnRequestCertName;
		[DataMember]
		private string _SamlAssertionEncryptionCertName;
		[DataMember]
		private string _SamlEntityId;
		[DataMember]
		private Nullable<int> _SamlSkewToleranceInSeconds;
		[DataMember]
		private Nullable<bool> _GroupAccessRestriction;
		[DataMember]
		private string _UserGroupWhitelist;
		[DataMember]
		private string _NoAccessLink;
		[DataMember]
		private Nullable<bool> _AutoCreateNewGroups;
		[DataMember]
		private Nullable<bool> _PassSAMLRelayStateViaRPID;
		[DataMember]
		private string _RelayStateParameterNameForBouncePageRequests;
		[DataMember]
		private Nullable<bool> _EnableSessionEmailsByDefault;
		[DataMember]
		private Nullable<bool> _HideCustomSchemeInReturnUrl;
		[DataMember]
		private bool _UnifyAccounts;
		[DataMember]
		private Nullable<bool> _UseHierarchyAsFolderHierarchy;
		[DataMember]
		private Nullable<bool> _RenameTalmevelFolders;
		[DataMember]
		private string _IntegrationModuleVersion;
		[DataMember]
		private string _IntegrationPlatformVersion;
		[DataMember]
		private Nullable<DateTime> _IntegrationInfoReportedTime;
		[DataMember]
		private string _BltiUsernameParam;
		[DataMember]
		private Nullable<bool> _VisibleOnLogin;
		[DataMember]
		private string _OutcomeServiceUrl;
		[DataMember]
		private Nullable<bool> _SyncOnUnifiedLogins;
		[DataMember]
		private Nullable<bool> _AutoCreateDropbox;
		[DataMember]
		private string _TermIds;
		[DataMember]
		private Nullable<bool> _SamlPost;
		[DataMember]
		private Guid _PublicId;
		[DataMember]
		private string _OldestOrgUnitToReturn;
		[DataMember]
		private string _OrgUnitTypesToReturn;
		[DataMember]
		private Nullable<bool> _SamlSha256;
		[DataMember]
		private Nullable<bool> _ProvisionCourseTemplates;
		[DataMember]
		private Nullable<bool> _IsZoomLTIProEnabled;
		[DataMember]
		private Nullable<CourseCopyVersion> _CourseCopyVersion;
		[DataMember]
		private Nullable<bool> _UseEmailAsUsername;
		[DataMember]
		private string _AzureADTenantId;
		[DataMember]
		private Nullable<bool> _FilterZoomVideosFromCourseCopy;
		[DataMember]
		private Nullable<bool> _FilterScheduledRecordingsFromCourseCopy;
		[DataMember]
		private Nullable<bool> _SendEmailForUnauthorizedAPICall;
		[DataMember]
		private string _AllowedEmailDomains;
		[DataMember]
		private Nullable<int> _AuthTokenDurationInMinutes;
		[DataMember]
		private bool _ShowIdProviderGroupInShareSearch;
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}
		public LifeCycleState LifeCycleState
		{
			get
			{
				return this._LifeCycleState;
			}
			set
			{
				this._LifeCycleState = value;
			}
		}
		public Nullable<DateTime> LifeCycleStateChangeDate
		{
			get
			{
				if (this._LifeCycleStateChangeDate.HasValue)
				{
					if (_LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
					{
						this._LifeCycleStateChangeDate = DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
					}
				}
				return this._LifeCycleStateChangeDate;
			}
			set
			{
				this._LifeCycleStateChangeDate = value;
				if (this._LifeCycleStateChangeDate.HasValue)
				{
					if (_LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
					{
						this._LifeCycleStateChangeDate = DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
					}
				}
			}
		}
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				this._Description = value;
			}
		}
		public bool IsDefaultProvider
		{
			get
			{
				return this._IsDefaultProvider;
			}
			set
			{
				this._IsDefaultProvider = value;
			}
		}
		public IdProviderType IdProviderType
		{
			get
			{
				return this._IdProviderType;
			}
			set
			{
				this._IdProviderType = value;
			}
		}
		public Guid ApplicationKey
		{
			get
			{
				return this._ApplicationKey;
			}
			set
			{
				this._ApplicationKey = value;
			}
		}
		public SandboxCreation SandboxCreationType
		{
			get
			{
				return this._SandboxCreationType;
			}
			set
			{
				this._SandboxCreationType = value;
			}
		}
		public string ServerName
		{
			get
			{
				return this._ServerName;
			}
			set
			{
				this._ServerName = value;
			}
		}
		public string BouncePageUrl
		{
			get
			{
				return this._BouncePageUrl;
			}
			set
			{
				this._BouncePageUrl = value;
			}
		}
		public Nullable<bool> BouncePageBlocksIframes
		{
			get
			{
				return this._BouncePageBlocksIframes;
			}
			set
			{
				this._BouncePageBlocksIframes = value;
			}
		}
		public string ClientId
		{
			get
			{
				return this._ClientId;
			}
			set
			{
				this._ClientId = value;
			}
		}
		public string ClientSecret
		{
			get
			{
				return this._ClientSecret;
			}
			set
			{
				this._ClientSecret = value;
			}
		}
		public string RoleMappings
		{
			get
			{
				return this._RoleMappings;
			}
			set
			{
				this._RoleMappings = value;
			}
		}
		public string BltiToolText
		{
			get
			{
				return this._BltiToolText;
			}
			set
			{
				this._BltiToolText = value;
			}
		}
		public Nullable<bool> PrependTermNameToFolderName
		{
			get
			{
				return this._PrependTermNameToFolderName;
			}
			set
			{
				this._PrependTermNameToFolderName = value;
			}
		}
		public Nullable<bool> CreateFoldersWhenBulkProvisioning
		{
			get
			{
				return this._CreateFoldersWhenBulkProvisioning;
			}
			set
			{
				this._CreateFoldersWhenBulkProvisioning = value;
			}
		}
		public Nullable<bool> CreateFoldersWhenLoggingIn
		{
			get
			{
				return this._CreateFoldersWhenLoggingIn;
			}
			set
			{
				this._CreateFoldersWhenLoggingIn = value;
			}
		}
		public Nullable<bool> SyncActiveCoursesOnly
		{
			get
			{
				return this._SyncActiveCoursesOnly;
			}
			set
			{
				this._SyncActiveCoursesOnly = value;
			}
		}
		public Nullable<bool> AreBltiLinksDisabledByDefault
		{
			get
			{
				return this._AreBltiLinksDisabledByDefault;
			}
			set
			{
				this._AreBltiLinksDisabledByDefault = value;
			}
		}
		public Nullable<bool> IsEditorToolEnabled
		{
			get
			{
				return this._IsEditorToolEnabled;
			}
			set
			{
				this._IsEditorToolEnabled = value;
			}
		}
		public string AdminToken
		{
			get
			{
				return this._AdminToken;
			}
			set
			{
				this._AdminToken = value;
			}
		}
		public string AccountIds
		{
			get
			{
				return this._AccountIds;
			}
			set
			{
				this._AccountIds = value;
			}
		}
		public Nullable<bool> PreventRevocationNotExistingExternalId
		{
			get
			{
				return this._PreventRevocationNotExistingExternalId;
			}
			set
			{
				this._PreventRevocationNotExistingExternalId = value;
			}
		}
		public string AdminId
		{
			get
			{
				return this._AdminId;
			}
			set
			{
				this._AdminId = value;
			}
		}
		public string AdminKey
		{
			get
			{
				return this._AdminKey;
			}
			set
			{
				this._AdminKey = value;
			}
		}
		public string OrgUnitIds
		{
			get
			{
				return this._OrgUnitIds;
			}
			set
			{
				this._OrgUnitIds = value;
			}
		}
		public Nullable<bool> SkipSyncingAllMembershipsOnBltiLogin
		{
			get
			{
				return this._SkipSyncingAllMembershipsOnBltiLogin;
			}
			set
			{
				this._SkipSyncingAllMembershipsOnBltiLogin = value;
			}
		}
		public Nullable<bool> PrependCourseCodeToFolderName
		{
			get
			{
				return this._PrependCourseCodeToFolderName;
			}
			set
			{
				this._PrependCourseCodeToFolderName = value;
			}
		}
		public Nullable<Guid> CreateFoldersParent
		{
			get
			{
				return this._CreateFoldersParent;
			}
			set
			{
				this._CreateFoldersParent = value;
			}
		}
		public Nullable<bool> DoFederatedLogout
		{
			get
			{
				return this._DoFederatedLogout;
			}
			set
			{
				this._DoFederatedLogout = value;
			}
		}
		public Nullable<bool> GrantAccessToCopiedContent
		{
			get
			{
				return this._GrantAccessToCopiedContent;
			}
			set
			{
				this._GrantAccessToCopiedContent = value;
			}
		}
		public string LogoutUrl
		{
			get
			{
				return this._LogoutUrl;
			}
			set
			{
				this._LogoutUrl = value;
			}
		}
		public string PublicKey
		{
			get
			{
				return this._PublicKey;
			}
			set
			{
				this._PublicKey = value;
			}
		}
		public string SamlIssuer
		{
			get
			{
				return this._SamlIssuer;
			}
			set
			{
				this._SamlIssuer = value;
			}
		}
		public string SamlAuthnRequestCertName
		{
			get
			{
				return this._SamlAuthnRequestCertName;
			}
			set
			{
				this._SamlAuthnRequestCertName = value;
			}
		}
		public string SamlAssertionEncryptionCertName
		{
			get
			{
				return this._SamlAssertionEncryptionCertName;
			}
			set
			{
				this._SamlAssertionEncryptionCertName = value;
			}
		}
		public string SamlEntityId
		{
			get
			{
				return this._SamlEntityId;
			}
			set
			{
				this._SamlEntityId = value;
			}
		}
		public Nullable<int> SamlSkewToleranceInSeconds
		{
			get
			{
				return this._SamlSkewToleranceInSeconds;
			}
			set
			{
				this._SamlSkewToleranceInSeconds = value;
			}
		}
		public Nullable<bool> GroupAccessRestriction
		{
			get
			{
				return this._GroupAccessRestriction;
			}
			set
			{
				this._GroupAccessRestriction = value;
			}
		}
		public string UserGroupWhitelist
		{
			get
			{
				return this._UserGroupWhitelist;
			}
			set
			{
				this._UserGroupWhitelist = value;
			}
		}
		public string NoAccessLink
		{
			get
			{
				return this._NoAccessLink;
			}
			set
			{
				this._NoAccessLink = value;
			}
		}
		public Nullable<bool> AutoCreateNewGroups
		{
			get
			{
				return this._AutoCreateNewGroups;
			}
			set
			{
				this._AutoCreateNewGroups = value;
			}
		}
		public Nullable<bool> PassSAMLRelayStateViaRPID
		{
			get
			{
				return this._PassSAMLRelayStateViaRPID;
			}
			set
			{
				this._PassSAMLRelayStateViaRPID = value;
			}
		}
		public string RelayStateParameterNameForBouncePageRequests
		{
			get
			{
				return this._RelayStateParameterNameForBouncePageRequests;
			}
			set
			{
				this._RelayStateParameterNameForBouncePageRequests = value;
			}
		}
		public Nullable<bool> EnableSessionEmailsByDefault
		{
			get
			{
				return this._EnableSessionEmailsByDefault;
			}
			set
			{
				this._EnableSessionEmailsByDefault = value;
			}
		}
		public Nullable<bool> HideCustomSchemeInReturnUrl
		{
			get
			{
				return this._HideCustomSchemeInReturnUrl;
			}
			set
			{
				this._HideCustomSchemeInReturnUrl = value;
			}
		}
		public bool UnifyAccounts
		{
			get
			{
				return this._UnifyAccounts;
			}
			set
			{
				this._UnifyAccounts = value;
			}
		}
		public Nullable<bool> UseHierarchyAsFolderHierarchy
		{
			get
			{
				return this._UseHierarchyAsFolderHierarchy;
			}
			set
			{
				this._UseHierarchyAsFolderHierarchy = value;
			}
		}
		public Nullable<bool> RenameTalmevelFolders
		{
			get
			{
				return this._RenameTalmevelFolders;
			}
			set
			{
				this._RenameTalmevelFolders = value;
			}
		}
		public string IntegrationModuleVersion
		{
			get
			{
				return this._IntegrationModuleVersion;
			}
			set
			{
				this._IntegrationModuleVersion = value;
			}
		}
		public string IntegrationPlatformVersion
		{
			get
			{
				return this._IntegrationPlatformVersion;
			}
			set
			{
				this._IntegrationPlatformVersion = value;
			}
		}
		public Nullable<DateTime> IntegrationInfoReportedTime
		{
			get
			{
				if (this._IntegrationInfoReportedTime.HasValue)
				{
					if (_IntegrationInfoReportedTime.Value.Kind == DateTimeKind.Unspecified)
					{
						this._IntegrationInfoReportedTime = DateTime.SpecifyKind(this._IntegrationInfoReportedTime.Value, DateTimeKind.Utc);
					}
				}
				return this._IntegrationInfoReportedTime;
			}
			set
			{
				this._IntegrationInfoReportedTime = value;
				if (this._IntegrationInfoReportedTime.HasValue)
				{
					if (_IntegrationInfoReportedTime.Value.Kind == DateTimeKind.Unspecified)
					{
						this._IntegrationInfoReportedTime = DateTime.SpecifyKind(this._IntegrationInfoReportedTime.Value, DateTimeKind.Utc);
					}
				}
			}
		}
		public string BltiUsernameParam
		{
			get
			{
				return this._BltiUsernameParam;
			}
			set
			{
				this._BltiUsernameParam = value;
			}
		}
		public Nullable<bool> VisibleOnLogin
		{
			get
			{
				return this._VisibleOnLogin;
			}
			set
			{
				this._VisibleOnLogin = value;
			}
		}
		public string OutcomeServiceUrl
		{
			get
			{
				return this._OutcomeServiceUrl;
			}
			set
			{
				this._OutcomeServiceUrl = value;
			}
		}
		public Nullable<bool> SyncOnUnifiedLogins
		{
			get
			{
				return this._SyncOnUnifiedLogins;
			}
			set
			{
				this._SyncOnUnifiedLogins = value;
			}
		}
		public Nullable<bool> AutoCreateDropbox
		{
			get
			{
				return this._AutoCreateDropbox;
			}
			set
			{
				this._AutoCreateDropbox = value;
			}
		}
		public string TermIds
		{
			get
			{
				return this._TermIds;
			}
			set
			{
				this._TermIds = value;
			}
		}
		public Nullable<bool> SamlPost
		{
			get
			{
				return this._SamlPost;
			}
			set
			{
				this._SamlPost = value;
			}
		}
		public Guid PublicId
		{
			get
			{
				return this._PublicId;
			}
			set
			{
				this._PublicId = value;
			}
		}
		public string OldestOrgUnitToReturn
		{
			get
			{
				return this._OldestOrgUnitToReturn;
			}
			set
			{
				this._OldestOrgUnitToReturn = value;
			}
		}
		public string OrgUnitTypesToReturn
		{
			get
			{
				return this._OrgUnitTypesToReturn;
			}
			set
			{
				this._OrgUnitTypesToReturn = value;
			}
		}
		public Nullable<bool> SamlSha256
		{
			get
			{
				return this._SamlSha256;
			}
			set
			{
				this._SamlSha256 = value;
			}
		}
		public Nullable<bool> ProvisionCourseTemplates
		{
			get
			{
				return this._ProvisionCourseTemplates;
			}
			set
			{
				this._ProvisionCourseTemplates = value;
			}
		}
		public Nullable<bool> IsZoomLTIProEnabled
		{
			get
			{
				return this._IsZoomLTIProEnabled;
			}
			set
			{
				this._IsZoomLTIProEnabled = value;
			}
		}
		public Nullable<CourseCopyVersion> CourseCopyVersion
		{
			get
			{
				return this._CourseCopyVersion;
			}
			set
			{
				this._CourseCopyVersion = value;
			}
		}
		public Nullable<bool> UseEmailAsUsername
		{
			get
			{
				return this._UseEmailAsUsername;
			}
			set
			{
				this._UseEmailAsUsername = value;
			}
		}
		public string AzureADTenantId
		{
			get
			{
				return this._AzureADTenantId;
			}
			set
			{
				this._AzureADTenantId = value;
			}
		}
		public Nullable<bool> FilterZoomVideosFromCourseCopy
		{
			get
			{
				return this._FilterZoomVideosFromCourseCopy;
			}
			set
			{
				this._FilterZoomVideosFromCourseCopy = value;
			}
		}
		public Nullable<bool> FilterScheduledRecordingsFromCourseCopy
		{
			get
			{
				return this._FilterScheduledRecordingsFromCourseCopy;
			}
			set
			{
				this._FilterScheduledRecordingsFromCourseCopy = value;
			}
		}
		public Nullable<bool> SendEmailForUnauthorizedAPICall
		{
			get
			{
				return this._SendEmailForUnauthorizedAPICall;
			}
			set
			{
				this._SendEmailForUnauthorizedAPICall = value;
			}
		}
		public string AllowedEmailDomains
		{
			get
			{
				return this._AllowedEmailDomains;
			}
			set
			{
				this._AllowedEmailDomains = value;
			}
		}
		public Nullable<int> AuthTokenDurationInMinutes
		{
			get
			{
				return this._AuthTokenDurationInMinutes;
			}
			set
			{
				this._AuthTokenDurationInMinutes = value;
			}
		}
		public bool ShowIdProviderGroupInShareSearch
		{
			get
			{
				return this._ShowIdProviderGroupInShareSearch;
			}
			set
			{
				this._ShowIdProviderGroupInShareSearch = value;
			}
		}
	}
}
