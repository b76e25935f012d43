/*
 * Holds one flat set of delivery values alongside session, session group, approval action and site
 * default values, each exposed through a property that reads and writes its own private backing
 * field with no other logic. Serialization is driven by the DataMember attributes on those private
 * fields rather than on the properties, so the field names, underscores included, become the
 * serialized member names when DataContractSerializer or another contract-aware serializer handles
 * the type. The nested extended-properties type is empty and is carried as one more data member.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model for Session fetch from the database.
    /// </summary>
    [DataContract]
    public class DeliveryDocumentProviderBaseData
    {
        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        public string  AffiliationDescriptor { get { return _AffiliationDescriptor; } set { _AffiliationDescriptor= value; } }
        /// <summary>
        /// Renaming any underscored field changes its serialized name, so data written under the
        /// old name would no longer fill it; the public property name can change without that
        /// effect.
        /// </summary>
        [DataMember] private string _AffiliationDescriptor;
        public string ContentStoreVirtualDirectory { get { return _ContentStoreVirtualDirectory; } set { _ContentStoreVirtualDirectory = value; } }
        [DataMember] private string _ContentStoreVirtualDirectory;
        public int DeliveryID { get { return _DeliveryID; } set { _DeliveryID = value; } }
        [DataMember] private int _DeliveryID;
        public string DeletedByUsername { get { return _DeletedByUsername; } set { _DeletedByUsername = value; } }
        [DataMember] private string _DeletedByUsername;
        /// <summary>
        /// Non-nullable members such as this int cannot record absence: an unset or missing value
        /// reads back as 0, a Guid as Guid.Empty and a bool as false.
        /// </summary>
        public int SessionID { get { return _SessionID; } set { _SessionID = value; } }
        [DataMember] private int _SessionID;
        public string SessionGroupAbstract { get { return _SessionGroupAbstract; } set { _SessionGroupAbstract = value; } }
        [DataMember] private string _SessionGroupAbstract;
        public int SessionGroupAclID { get { return _SessionGroupAclID; } set { _SessionGroupAclID = value; } }
        [DataMember] private int _SessionGroupAclID;
        public int SessionGroupAffiliationID { get { return _SessionGroupAffiliationID; } set { _SessionGroupAffiliationID = value; } }
        [DataMember] private int _SessionGroupAffiliationID;
        /// <summary>
        /// Both ends of the availability window are nullable DateTimeOffset values, so each end can
        /// be absent on its own and, unlike a DateTime, each present value keeps its offset from
        /// UTC.
        /// </summary>
        public DateTimeOffset? SessionGroupAvailabilityWindowStart { get { return _SessionGroupAvailabilityWindowStart; } set { _SessionGroupAvailabilityWindowStart = value; } }
        [DataMember] private DateTimeOffset? _SessionGroupAvailabilityWindowStart;
        public DateTimeOffset? SessionGroupAvailabilityWindowEnd { get { return _SessionGroupAvailabilityWindowEnd; } set { _SessionGroupAvailabilityWindowEnd = value; } }
        [DataMember] private DateTimeOffset? _SessionGroupAvailabilityWindowEnd;
        /// <summary>
        /// A non-nullable enum left unset holds the numeric value 0, whether or not that matches a
        /// named FolderType member, so a default here does not show that no folder type was
        /// supplied.
        /// </summary>
        public FolderType SessionGroupFolderType { get { return _SessionGroupFolderType; } set { _SessionGroupFolderType = value; } }
        [DataMember] private FolderType _SessionGroupFolderType;
        public bool SessionGroupIsDropbox { get { return _SessionGroupIsDropbox; } set { _SessionGroupIsDropbox = value; } }
        [DataMember] private bool _SessionGroupIsDropbox;
        public bool SessionGroupIsDropboxViewable { get { return _SessionGroupIsDropboxViewable; } set { _SessionGroupIsDropboxViewable = value; } }
        [DataMember] private bool _SessionGroupIsDropboxViewable;
        public string SessionGroupLongName { get { return _SessionGroupLongName; } set { _SessionGroupLongName = value; } }
        [DataMember] private string _SessionGroupLongName;
        public Guid SessionGroupPublicId { get { return _SessionGroupPublicId; } set { _SessionGroupPublicId = value; } }
        [DataMember] private Guid _SessionGroupPublicId;
        public bool SessionGroupRequiresApproval { get { return _SessionGroupRequiresApproval; } set { _SessionGroupRequiresApproval = value; } }
        [DataMember] private bool _SessionGroupRequiresApproval;
        public string SessionGroupPath { get { return _SessionGroupPath; } set { _SessionGroupPath = value; } }
        [DataMember] private string _SessionGroupPath;
        /// <summary>
        /// Stored as a nullable double with no unit fixed here; null means no start time was
        /// provided, which is distinct from 0.
        /// </summary>
        public double? SessionStartTime { get { return _SessionStartTime; } set { _SessionStartTime = value; } }
        [DataMember] private double? _SessionStartTime;
        public string SessionUserName { get { return _SessionUserName; } set { _SessionUserName = value; } }
        [DataMember] private string _SessionUserName;
        public bool DeliveryIsEditable { get { return _DeliveryIsEditable; } set { _DeliveryIsEditable = value; } }
        [DataMember] private bool _DeliveryIsEditable;
        public bool SessionHasPendingUnisonJobs { get { return _SessionHasPendingUnisonJobs; } set { _SessionHasPendingUnisonJobs = value; } }
        [DataMember] private bool _SessionHasPendingUnisonJobs;
        /// <summary>
        /// Nullable count: null separates a count that was not supplied from a count of zero.
        /// </summary>
        public int? DeliveryDeliveryRatingsCount { get { return _DeliveryDeliveryRatingsCount; } set { _DeliveryDeliveryRatingsCount = value; } }
        [DataMember] private int? _DeliveryDeliveryRatingsCount;
        public DatabaseSessionStatus DatabaseSessionStatus { get { return _DatabaseSessionStatus; } set { _DatabaseSessionStatus = value; } }
        [DataMember] private DatabaseSessionStatus _DatabaseSessionStatus;
        /// <summary>
        /// The approval action values are all nullable or a string, so a record with no approval
        /// action values can leave all three empty.
        /// </summary>
        public ApprovalActionType? ApprovalActionActionType { get { return _ApprovalActionActionType; } set { _ApprovalActionActionType = value; } }
        [DataMember] private ApprovalActionType? _ApprovalActionActionType;
        public Guid? ApprovalActionUserPublicId { get { return _ApprovalActionUserPublicId; } set { _ApprovalActionUserPublicId = value; } }
        [DataMember] private Guid? _ApprovalActionUserPublicId;
        public string ApprovalActionUserName { get { return _ApprovalActionUserName; } set { _ApprovalActionUserName = value; } }
        [DataMember] private string _ApprovalActionUserName;
        public bool DeliveryHasDeliveryReferences { get { return _DeliveryHasDeliveryReferences; } set { _DeliveryHasDeliveryReferences = value; } }
        [DataMember] private bool _DeliveryHasDeliveryReferences;
        /// <summary>
        /// Both site default values are nullable, so readers must handle null rather than rely on a
        /// language or flag default.
        /// </summary>
        public ContentLanguage? SiteDefaultContentLanguage { get { return _SiteDefaultContentLanguage; } set { _SiteDefaultContentLanguage = value; } }
        [DataMember] private ContentLanguage? _SiteDefaultContentLanguage;
        public bool? SiteDefaultEnableMultipleContentLanguage { get { return _SiteDefaultEnableMultipleContentLanguage; } set { _SiteDefaultEnableMultipleContentLanguage = value; } }
        [DataMember] private bool? _SiteDefaultEnableMultipleContentLanguage;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public DeliveryDocumentProviderBaseDataExtendedProperties ExtendedProperties
        {
            // Returns the stored instance itself, so changes made through it alter this object's
            // extended properties.
            get { return this.extendedProperties; }
            // Stores the given reference as is, null included, replacing the instance created by
            // the field initializer.
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private DeliveryDocumentProviderBaseDataExtendedProperties extendedProperties = new DeliveryDocumentProviderBaseDataExtendedProperties();

        /// <summary>
        /// Session Document
        /// </summary>
        [DataContract]
        public class DeliveryDocumentProviderBaseDataExtendedProperties
        {
        }
    }
}
