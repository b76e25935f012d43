/*
 * Defines eight serializable data-contract classes for external contexts, external providers,
 * provider-specific settings and meeting-integration records, each carrying an empty nested
 * ExtendedProperties class. Every persisted value lives in a private field marked as a data
 * member, so serialization reads and writes those fields and skips the public properties. Most
 * properties are plain pass-throughs. Each DateTime property relabels an unspecified-kind value as
 * UTC in both its getter and setter, which covers values set from code and values deserialized
 * straight into the field. The classes hold no references to one another; links between records
 * are plain int or Guid values.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Associates an integer affiliation id and a context string with an optional provider id. A
    /// null ExternalProviderId means no provider is set, and nothing in this class validates any of
    /// the three values.
    /// </summary>
    [DataContract]
    public class ExternalContext
    {
        /// <summary>
        /// This field is serialized too, so a null assigned through the setter is kept and written
        /// as null. Only objects created with new are sure to start with the empty instance from
        /// this initializer.
        /// </summary>
        [DataMember]
        private ExternalContextExtendedProperties extendedProperties = new ExternalContextExtendedProperties();
        public ExternalContextExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// No Name is given on these data members, so the serialized names are the field names
        /// themselves; renaming _AffiliationId, _Context or _ExternalProviderId changes the
        /// serialized form.
        /// </summary>
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private string _Context;
        [DataMember]
        private Nullable<int> _ExternalProviderId;
        public int AffiliationId 
        {  
            get { return _AffiliationId; }  
            set { _AffiliationId = value; }  
        }
        public string Context 
        {  
            get { return _Context; }  
            set { _Context = value; }  
        }
        public Nullable<int> ExternalProviderId 
        {  
            get { return _ExternalProviderId; }  
            set { _ExternalProviderId = value; }  
        }
        /// <summary>
        /// Empty, but marked as a data contract so the extendedProperties field can be serialized;
        /// a member added here is serialized only if it is marked as a data member.
        /// </summary>
        [DataContract]
        public class ExternalContextExtendedProperties
        {
        }
    }
    /// <summary>
    /// Carries only a multi-key flag plus the extended-properties bag. When nothing sets the flag
    /// it stays at the bool default, false.
    /// </summary>
    [DataContract]
    public class DeliveryExternalMapping
    {
        [DataMember]
        private DeliveryExternalMappingExtendedProperties extendedProperties = new DeliveryExternalMappingExtendedProperties();
        public DeliveryExternalMappingExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private bool _IsMultiKey;
        public bool IsMultiKey 
        {  
            get { return _IsMultiKey; }  
            set { _IsMultiKey = value; }  
        }
        [DataContract]
        public class DeliveryExternalMappingExtendedProperties
        {
        }
    }
    /// <summary>
    /// Like DeliveryExternalMapping but with an optional role. A null Role is distinct from every
    /// AclRoleType value and passes through the property unchanged.
    /// </summary>
    [DataContract]
    public class GroupExternalMapping
    {
        [DataMember]
        private GroupExternalMappingExtendedProperties extendedProperties = new GroupExternalMappingExtendedProperties();
        public GroupExternalMappingExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private Nullable<AclRoleType> _Role;
        [DataMember]
        private bool _IsMultiKey;
        public Nullable<AclRoleType> Role 
        {  
            get { return _Role; }  
            set { _Role = value; }  
        }
        public bool IsMultiKey 
        {  
            get { return _IsMultiKey; }  
            set { _IsMultiKey = value; }  
        }
        [DataContract]
        public class GroupExternalMappingExtendedProperties
        {
        }
    }
    /// <summary>
    /// Describes an external provider by affiliation, name, type, lifecycle state, description and
    /// two Guids. The only logic is in LifeCycleStateChangeDate, which relabels unspecified-kind
    /// times as UTC.
    /// </summary>
    [DataContract]
    public class ExternalProvider
    {
        [DataMember]
        private ExternalProviderExtendedProperties extendedProperties = new ExternalProviderExtendedProperties();
        public ExternalProviderExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private string _Name;
        [DataMember]
        private LifeCycleState _LifeCycleState;
        /// <summary>
        /// Holds the raw value as assigned or deserialized; the LifeCycleStateChangeDate getter may
        /// overwrite it with a UTC-labelled copy on first read.
        /// </summary>
        [DataMember]
        private DateTime _LifeCycleStateChangeDate;
        [DataMember]
        private string _Description;
        [DataMember]
        private ExternalProviderType _ExternalProviderType;
        [DataMember]
        private Guid _ApplicationKey;
        [DataMember]
        private Guid _PublicId;
        public int AffiliationId 
        {  
            get { return _AffiliationId; }  
            set { _AffiliationId = value; }  
        }
        public string Name 
        {  
            get { return _Name; }  
            set { _Name = value; }  
        }
        public LifeCycleState LifeCycleState 
        {  
            get { return _LifeCycleState; }  
            set { _LifeCycleState = value; }  
        }
        /// <summary>
        /// SpecifyKind changes only the Kind label, not the clock time: 10:00 with Kind Unspecified
        /// becomes 10:00 UTC, while a Local or Utc value is returned as given. Because
        /// deserialization fills the field without calling the setter, the getter repeats the check
        /// and stores the relabelled value, so later reads skip the conversion.
        /// </summary>
        public DateTime LifeCycleStateChangeDate 
        {  
            get 
            {
                if (_LifeCycleStateChangeDate.Kind == DateTimeKind.Unspecified)
                {
                    _LifeCycleStateChangeDate = DateTime.SpecifyKind(_LifeCycleStateChangeDate, DateTimeKind.Utc);
                }
                return _LifeCycleStateChangeDate;
            }
            // The setter stores the value first and then relabels it, so the field holds the
            // UTC-labelled form right after assignment. A default DateTime has unspecified kind,
            // so an unset date reads back as DateTime.MinValue labelled UTC.
            set 
            {
                _LifeCycleStateChangeDate = value;
                if (_LifeCycleStateChangeDate.Kind == DateTimeKind.Unspecified)
                {
                    _LifeCycleStateChangeDate = DateTime.SpecifyKind(_LifeCycleStateChangeDate, DateTimeKind.Utc);
                }
            }
        }
        public string Description 
        {  
            get { return _Description; }  
            set { _Description = value; }  
        }
        public ExternalProviderType ExternalProviderType 
        {  
            get { return _ExternalProviderType; }  
            set { _ExternalProviderType = value; }  
        }
        public Guid ApplicationKey 
        {  
            get { return _ApplicationKey; }  
            set { _ApplicationKey = value; }  
        }
        public Guid PublicId 
        {  
            get { return _PublicId; }  
            set { _PublicId = value; }  
        }
        [DataContract]
        public class ExternalProviderExtendedProperties
        {
        }
    }
    /// <summary>
    /// Provider-specific settings keyed by an integer ExternalProviderId. The status and
    /// import-type enums come from Talmevel.Data.Public.Models and are referenced by their full
    /// names.
    /// </summary>
    [DataContract]
    public class ExternalProviderWebex
    {
        [DataMember]
        private ExternalProviderWebexExtendedProperties extendedProperties = new ExternalProviderWebexExtendedProperties();
        public ExternalProviderWebexExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private int _ExternalProviderId;
        [DataMember]
        private string _AccountId;
        /// <summary>
        /// Nullable, unlike the CreateDate of ExternalProviderTeamsTenant; a null date is never
        /// relabelled and is returned as null.
        /// </summary>
        [DataMember]
        private Nullable<DateTime> _CreateDate;
        [DataMember]
        private Talmevel.Data.Public.Models.ExternalProviderMeetingIntegrationStatus _MeetingIntegrationStatus;
        [DataMember]
        private Nullable<int> _AcceptedImportUserGroupId;
        [DataMember]
        private Nullable<int> _DefaultSessionGroupId;
        /// <summary>
        /// Held as one string; this class does no splitting or format checking of the list.
        /// </summary>
        [DataMember]
        private string _AlertNotificationEmailList;
        [DataMember]
        private Talmevel.Data.Public.Models.MeetingImportAutomaticImportType _AutomaticImportType;
        [DataMember]
        private Talmevel.Data.Public.Models.MeetingImportLtiImportType _LtiImportType;
        public int ExternalProviderId 
        {  
            get { return _ExternalProviderId; }  
            set { _ExternalProviderId = value; }  
        }
        public string AccountId 
        {  
            get { return _AccountId; }  
            set { _AccountId = value; }  
        }
        /// <summary>
        /// Applies the same UTC relabelling as ExternalProvider.LifeCycleStateChangeDate, but only
        /// when a value is present. For example, an unspecified 14:00 is read back as 14:00 UTC,
        /// and null is read back as null.
        /// </summary>
        public Nullable<DateTime> CreateDate 
        {  
            get 
            {
                if (_CreateDate.HasValue)
                {
                    if (_CreateDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _CreateDate = DateTime.SpecifyKind(_CreateDate.Value, DateTimeKind.Utc);
                    }
                }
                return _CreateDate;
            }
            // Assigning null clears the date. Any other value is stored and then relabelled as UTC
            // when its kind is unspecified.
            set 
            {
                _CreateDate = value;
                if (_CreateDate.HasValue)
                {
                    if (_CreateDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _CreateDate = DateTime.SpecifyKind(_CreateDate.Value, DateTimeKind.Utc);
                    }
                }
            }
        }
        public Talmevel.Data.Public.Models.ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus 
        {  
            get { return _MeetingIntegrationStatus; }  
            set { _MeetingIntegrationStatus = value; }  
        }
        public Nullable<int> AcceptedImportUserGroupId 
        {  
            get { return _AcceptedImportUserGroupId; }  
            set { _AcceptedImportUserGroupId = value; }  
        }
        public Nullable<int> DefaultSessionGroupId 
        {  
            get { return _DefaultSessionGroupId; }  
            set { _DefaultSessionGroupId = value; }  
        }
        public string AlertNotificationEmailList 
        {  
            get { return _AlertNotificationEmailList; }  
            set { _AlertNotificationEmailList = value; }  
        }
        public Talmevel.Data.Public.Models.MeetingImportAutomaticImportType AutomaticImportType 
        {  
            get { return _AutomaticImportType; }  
            set { _AutomaticImportType = value; }  
        }
        public Talmevel.Data.Public.Models.MeetingImportLtiImportType LtiImportType 
        {  
            get { return _LtiImportType; }  
            set { _LtiImportType = value; }  
        }
        [DataContract]
        public class ExternalProviderWebexExtendedProperties
        {
        }
    }
    /// <summary>
    /// Settings keyed by a Guid tenant id, with a non-nullable creation date and a
    /// notification-email string.
    /// </summary>
    [DataContract]
    public class ExternalProviderTeamsTenant
    {
        [DataMember]
        private ExternalProviderTeamsTenantExtendedProperties extendedProperties = new ExternalProviderTeamsTenantExtendedProperties();
        public ExternalProviderTeamsTenantExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private Guid _TenantId;
        [DataMember]
        private DateTime _CreateDate;
        [DataMember]
        private string _AlertNotificationEmailList;
        public Guid TenantId 
        {  
            get { return _TenantId; }  
            set { _TenantId = value; }  
        }
        /// <summary>
        /// Non-nullable, so an unset date reads back as DateTime.MinValue labelled UTC. Any
        /// unspecified-kind value is relabelled, not converted, in the getter and in the setter.
        /// </summary>
        public DateTime CreateDate 
        {  
            get 
            {
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                }
                return _CreateDate;
            }
            set 
            {
                _CreateDate = value;
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                }
            }
        }
        public string AlertNotificationEmailList 
        {  
            get { return _AlertNotificationEmailList; }  
            set { _AlertNotificationEmailList = value; }  
        }
        [DataContract]
        public class ExternalProviderTeamsTenantExtendedProperties
        {
        }
    }
    /// <summary>
    /// Meeting-integration record tied to a provider by ExternalProviderId. It holds token strings,
    /// a token expiration, status and entity-type enums, an entity value, an optional default
    /// session group, a PublicId, an optional user id and a parent entity value.
    /// </summary>
    [DataContract]
    public class MeetingIntegrationEntity
    {
        [DataMember]
        private MeetingIntegrationEntityExtendedProperties extendedProperties = new MeetingIntegrationEntityExtendedProperties();
        public MeetingIntegrationEntityExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private int _ExternalProviderId;
        /// <summary>
        /// The three token fields are plain strings. This class neither encrypts nor decrypts
        /// anything; it only carries the values it is given.
        /// </summary>
        [DataMember]
        private string _OAuthToken;
        [DataMember]
        private string _OAuthRefreshTokenEncrypted;
        [DataMember]
        private string _OAuthRefreshTokenEncryptionKeyEncrypted;
        /// <summary>
        /// The OAuthTokenExpiration property relabels a present value as UTC; a null expiration
        /// stays null.
        /// </summary>
        [DataMember]
        private Nullable<DateTime> _OAuthTokenExpiration;
        [DataMember]
        private Talmevel.Data.Public.Models.ExternalProviderMeetingIntegrationStatus _MeetingIntegrationStatus;
        [DataMember]
        private Talmevel.Data.Public.Models.MeetingIntegrationEntityType _MeetingIntegrationEntityType;
        [DataMember]
        private string _MeetingIntegrationEntityValue;
        [DataMember]
        private Nullable<int> _DefaultSessionGroupId;
        [DataMember]
        private Guid _PublicId;
        /// <summary>
        /// Nullable, unlike PublicId, so a record can exist with no user.
        /// </summary>
        [DataMember]
        private Nullable<Guid> _UserId;
        /// <summary>
        /// DataMember is not marked IsRequired, so serialized data that lacks this member leaves
        /// the field null.
        /// </summary>
        [DataMember]
        private string _ParentEntityValue;
        public int ExternalProviderId 
        {  
            get { return _ExternalProviderId; }  
            set { _ExternalProviderId = value; }  
        }
        public string OAuthToken 
        {  
            get { return _OAuthToken; }  
            set { _OAuthToken = value; }  
        }
        public string OAuthRefreshTokenEncrypted 
        {  
            get { return _OAuthRefreshTokenEncrypted; }  
            set { _OAuthRefreshTokenEncrypted = value; }  
        }
        public string OAuthRefreshTokenEncryptionKeyEncrypted 
        {  
            get { return _OAuthRefreshTokenEncryptionKeyEncrypted; }  
            set { _OAuthRefreshTokenEncryptionKeyEncrypted = value; }  
        }
        /// <summary>
        /// Same pattern as CreateDate on ExternalProviderWebex: the getter relabels a present
        /// unspecified-kind value as UTC and stores it, and the setter does the same right after
        /// assignment.
        /// </summary>
        public Nullable<DateTime> OAuthTokenExpiration 
        {  
            get 
            {
                if (_OAuthTokenExpiration.HasValue)
                {
                    if (_OAuthTokenExpiration.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _OAuthTokenExpiration = DateTime.SpecifyKind(_OAuthTokenExpiration.Value, DateTimeKind.Utc);
                    }
                }
                return _OAuthTokenExpiration;
            }
            set 
            {
                _OAuthTokenExpiration = value;
                if (_OAuthTokenExpiration.HasValue)
                {
                    if (_OAuthTokenExpiration.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _OAuthTokenExpiration = DateTime.SpecifyKind(_OAuthTokenExpiration.Value, DateTimeKind.Utc);
                    }
                }
            }
        }
        public Talmevel.Data.Public.Models.ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus 
        {  
            get { return _MeetingIntegrationStatus; }  
            set { _MeetingIntegrationStatus = value; }  
        }
        public Talmevel.Data.Public.Models.MeetingIntegrationEntityType MeetingIntegrationEntityType 
        {  
            get { return _MeetingIntegrationEntityType; }  
            set { _MeetingIntegrationEntityType = value; }  
        }
        public string MeetingIntegrationEntityValue 
        {  
            get { return _MeetingIntegrationEntityValue; }  
            set { _MeetingIntegrationEntityValue = value; }  
        }
        public Nullable<int> DefaultSessionGroupId 
        {  
            get { return _DefaultSessionGroupId; }  
            set { _DefaultSessionGroupId = value; }  
        }
        public Guid PublicId 
        {  
            get { return _PublicId; }  
            set { _PublicId = value; }  
        }
        public Nullable<Guid> UserId 
        {  
            get { return _UserId; }  
            set { _UserId = value; }  
        }
        public string ParentEntityValue
        {
            get { return _ParentEntityValue; }
            set { _ParentEntityValue = value; }
        }
        [DataContract]
        public class MeetingIntegrationEntityExtendedProperties
        {
        }
    }
    /// <summary>
    /// Links an integer session group id to a meeting-integration entity through that entity's
    /// PublicId, held as a Guid value, with a match string and a mapping type. No
    /// MeetingIntegrationEntity object is referenced, and nothing here checks that the Guid exists.
    /// </summary>
    [DataContract]
    public class MeetingIntegrationEntitySessionGroupMapping
    {
        [DataMember]
        private MeetingIntegrationEntitySessionGroupMappingExtendedProperties extendedProperties = new MeetingIntegrationEntitySessionGroupMappingExtendedProperties();
        public MeetingIntegrationEntitySessionGroupMappingExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private Guid _MeetingIntegrationEntityPublicId;
        [DataMember]
        private int _SessionGroupId;
        /// <summary>
        /// Stored exactly as given; no trimming or case change is applied in this class.
        /// </summary>
        [DataMember]
        private string _MatchValue;
        [DataMember]
        private Talmevel.Data.Public.Models.MeetingIntegrationEntitySessionGroupMappingType _MappingType;
        public Guid PublicId 
        {  
            get { return _PublicId; }  
            set { _PublicId = value; }  
        }
        public Guid MeetingIntegrationEntityPublicId 
        {  
            get { return _MeetingIntegrationEntityPublicId; }  
            set { _MeetingIntegrationEntityPublicId = value; }  
        }
        public int SessionGroupId 
        {  
            get { return _SessionGroupId; }  
            set { _SessionGroupId = value; }  
        }
        public string MatchValue 
        {  
            get { return _MatchValue; }  
            set { _MatchValue = value; }  
        }
        public Talmevel.Data.Public.Models.MeetingIntegrationEntitySessionGroupMappingType MappingType 
        {  
            get { return _MappingType; }  
            set { _MappingType = value; }  
        }
        [DataContract]
        public class MeetingIntegrationEntitySessionGroupMappingExtendedProperties
        {
        }
    }
}
