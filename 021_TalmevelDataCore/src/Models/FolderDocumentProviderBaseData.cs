/*
 * Holds one folder's values together with its optional parent folder's values and a site default
 * content language. Every property reads and writes a private field, and the DataMember attributes
 * sit on those fields, so serialized member names are the underscored field names. The parent
 * values are all nullable while the folder's own identifiers, flags and type are not, which lets a
 * record without a parent leave the parent group empty.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model for Folder fetch from patron db.
    /// </summary>
    [DataContract]
    public class FolderDocumentProviderBaseData
    {
        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        public string ParentFolderLongName { get { return _ParentFolderLongName; } set { _ParentFolderLongName = value; } }
        [DataMember] private string _ParentFolderLongName;
        /// <summary>
        /// ParentFolderID, ParentFolderPublicID and ParentFolderType are nullable and
        /// ParentFolderLongName is a string, so a caller should check for null before reading
        /// parent values rather than treating 0 or Guid.Empty as a parent.
        /// </summary>
        public int? ParentFolderID { get { return _ParentFolderID; } set { _ParentFolderID = value; } }
        [DataMember] private int? _ParentFolderID;
        public Guid? ParentFolderPublicID { get { return _ParentFolderPublicID; } set { _ParentFolderPublicID = value; } }
        [DataMember] private Guid? _ParentFolderPublicID;
        public FolderType? ParentFolderType { get { return _ParentFolderType; } set { _ParentFolderType = value; } }
        [DataMember] private FolderType? _ParentFolderType;
        public int FolderAffiliationId { get { return _FolderAffiliationId; } set { _FolderAffiliationId = value; } }
        [DataMember] private int _FolderAffiliationId;
        public string FolderLongName { get { return _FolderLongName; } set { _FolderLongName = value; } }
        [DataMember] private string _FolderLongName;
        public string FolderAbstract { get { return _FolderAbstract; } set { _FolderAbstract = value; } }
        [DataMember] private string _FolderAbstract;
        /// <summary>
        /// The folder's own id and public id are non-nullable: a missing value reads back as 0 or
        /// Guid.Empty, not null.
        /// </summary>
        public int FolderID { get { return _FolderID; } set { _FolderID = value; } }
        [DataMember] private int _FolderID;
        public Guid FolderPublicID { get { return _FolderPublicID; } set { _FolderPublicID = value; } }
        [DataMember] private Guid _FolderPublicID;
        public bool FolderIsDropbox { get { return _FolderIsDropbox; } set { _FolderIsDropbox = value; } }
        [DataMember] private bool _FolderIsDropbox;
        public bool FolderDeliveriesHaveSpecifiedOrder { get { return _FolderDeliveriesHaveSpecifiedOrder; } set { _FolderDeliveriesHaveSpecifiedOrder = value; } }
        [DataMember] private bool _FolderDeliveriesHaveSpecifiedOrder;
        /// <summary>
        /// Unlike ParentFolderType, this is a non-nullable enum, so an unset value holds the
        /// numeric value 0 whatever FolderType members exist.
        /// </summary>
        public FolderType FolderType { get { return _FolderType; } set { _FolderType = value; } }
        [DataMember] private FolderType _FolderType;
        public string FolderAffiliationDescriptor { get { return _FolderAffiliationDescriptor; } set { _FolderAffiliationDescriptor = value; } }
        [DataMember] private string _FolderAffiliationDescriptor;
        public bool FolderPodcastFeedsEnabled { get { return _FolderPodcastFeedsEnabled; } set { _FolderPodcastFeedsEnabled = value; } }
        [DataMember] private bool _FolderPodcastFeedsEnabled;
        public ContentLanguage? SiteDefaultContentLanguage { get { return _SiteDefaultContentLanguage; } set { _SiteDefaultContentLanguage = value; } }
        [DataMember] private ContentLanguage? _SiteDefaultContentLanguage;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public FolderDocumentProviderBaseDataExtendedProperties ExtendedProperties
        {
            // Returns the stored instance itself, so edits made through it change this object.
            get { return this.extendedProperties; }
            // Accepts any reference, null included, replacing the instance the field initializer
            // created.
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private FolderDocumentProviderBaseDataExtendedProperties extendedProperties = new FolderDocumentProviderBaseDataExtendedProperties();

        /// <summary>
        /// Folder Document
        /// </summary>
        [DataContract]
        public class FolderDocumentProviderBaseDataExtendedProperties
        {
        }
    }
}
