using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents a result for the REST method Analytics/GetSubfolderViewsByDateAndFolderId
    /// </summary>
    [DataContract]
    public class GetSubfolderViewsByDateAndFolderIdResult
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private GetSubfolderViewsByDateAndFolderIdResultExtendedProperties extendedProperties = new GetSubfolderViewsByDateAndFolderIdResultExtendedProperties();

        /// <summary>
        /// Backing data member for the TimeStamp property
        /// </summary>
        [DataMember]
        private DateTime _TimeStamp;

        /// <summary>
        /// Backing data member for the FolderId property
        /// </summary>
        [DataMember]
        private int _FolderId;

        /// <summary>
        /// Backing data member for the FolderPublicId property
        /// </summary>
        [DataMember]
        private Guid _FolderPublicId;

        /// <summary>
        /// Backing data member for the FolderName property
        /// </summary>
        [DataMember]
        private string _FolderName;

        /// <summary>
        /// Backing data member for the SessionName property
        /// </summary>
        [DataMember]
        private string _SessionName;

        /// <summary>
        /// Backing data member for the DeliveryIdentifier property
        /// </summary>
        [DataMember]
        private string _DeliveryIdentifier;

        /// <summary>
        /// Backing data member for the DeliveryId property
        /// </summary>
        [DataMember]
        private Guid _DeliveryId;

        /// <summary>
        /// Backing data member for the UserId property
        /// </summary>
        [DataMember]
        private Guid _UserId;

        /// <summary>
        /// Backing data member for the UserName property
        /// </summary>
        [DataMember]
        private string _UserName;

        /// <summary>
        /// Backing data member for the FirstName property
        /// </summary>
        [DataMember]
        private string _FirstName;

        /// <summary>
        /// Backing data member for the LastName property
        /// </summary>
        [DataMember]
        private string _LastName;

        /// <summary>
        /// Backing data member for the UserEmail property
        /// </summary>
        [DataMember]
        private string _UserEmail;

        /// <summary>
        /// Backing data member for the MinutesViewed property
        /// </summary>
        [DataMember]
        private double _MinutesViewed;

        /// <summary>
        /// Backing data member for the InvocationType propertys
        /// </summary>
        [DataMember]
        private InvocationType _InvocationType;

        /// <summary>
        /// Extended properties for sessions analytics analysis
        /// </summary>
        [DataContract]
        public class GetSubfolderViewsByDateAndFolderIdResultExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public GetSubfolderViewsByDateAndFolderIdResultExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the TimeStamp property
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                // Unspecified timestamps from storage are relabelled as UTC without shifting the
                // clock value, and the field is rewritten on read. Example: 08:30 Unspecified
                // becomes 08:30 Utc.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
                return _TimeStamp;
            }
            set
            {
                // Local-kind values are stored as Local and not converted; only Unspecified is
                // relabelled as UTC.
                _TimeStamp = value;
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Get accessor for the FolderId property
        /// </summary>
        public int FolderId
        {
            // FolderId and FolderPublicId are carried independently and are not checked for
            // consistency.
            get { return _FolderId; }
            set { _FolderId = value; }
        }

        /// <summary>
        /// Get accessor for the FolderPublicId property
        /// </summary>
        public Guid FolderPublicId
        {
            get { return _FolderPublicId; }
            set { _FolderPublicId = value; }
        }

        /// <summary>
        /// Get accessor for the FolderName property
        /// </summary>
        public string FolderName
        {
            get { return _FolderName; }
            set { _FolderName = value; }
        }

        /// <summary>
        /// Get accessor for the SessionName property
        /// </summary>
        public string SessionName
        {
            get { return _SessionName; }
            set { _SessionName = value; }
        }

        /// <summary>
        /// Get accessor for the DeliveryIdentifier property
        /// </summary>
        public string DeliveryIdentifier
        {
            get { return _DeliveryIdentifier; }
            set { _DeliveryIdentifier = value; }
        }

        /// <summary>
        /// Get accessor for the DeliveryId property
        /// </summary>
        public Guid DeliveryId
        {
            get { return _DeliveryId; }
            set { _DeliveryId = value; }
        }

        /// <summary>
        /// Get accessor for the UserId property
        /// </summary>
        public Guid UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// Get accessor for the UserName property
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// Get accessor for the FirstName property
        /// </summary>
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        /// <summary>
        /// Get accessor for the LastName property
        /// </summary>
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        /// <summary>
        /// Get accessor for the UserEmail property
        /// </summary>
        public string UserEmail
        {
            get { return _UserEmail; }
            set { _UserEmail = value; }
        }

        /// <summary>
        /// Get accessor for the MinutesViewed property
        /// </summary>
        public double MinutesViewed
        {
            // Minutes as a double, so fractional values such as 2.5 are kept.
            get { return _MinutesViewed; }
            set { _MinutesViewed = value; }
        }

        /// <summary>
        /// Get accessor for the InvocationType property
        /// </summary>
        public InvocationType InvocationType
        {
            // An unset enum reads as its zero member.
            get { return _InvocationType; }
            set { _InvocationType = value; }
        }
    }
}
