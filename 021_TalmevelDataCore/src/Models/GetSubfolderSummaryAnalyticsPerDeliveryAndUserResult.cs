using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents a result for the REST method Analytics/GetSubfolderSummaryAnalyticsPerDeliveryAndUser
    /// </summary>
    [DataContract]
    public class GetSubfolderSummaryAnalyticsPerDeliveryAndUserResult
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private GetSubfolderSummaryAnalyticsPerDeliveryAndUserResultExtendedProperties extendedProperties = new GetSubfolderSummaryAnalyticsPerDeliveryAndUserResultExtendedProperties();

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
        /// Backing data member for the UserFirstName property
        /// </summary>
        [DataMember]
        private string _UserFirstName;

        /// <summary>
        /// Backing data member for the UserLastName property
        /// </summary>
        [DataMember]
        private string _UserLastName;

        /// <summary>
        /// Backing data member for the Email property
        /// </summary>
        [DataMember]
        private string _Email;

        /// <summary>
        /// Backing data member for the DeliveryId property
        /// </summary>
        [DataMember]
        private Guid _DeliveryId;

        /// <summary>
        /// Backing data member for the DeliveryIdentifier property
        /// </summary>
        [DataMember]
        private string _DeliveryIdentifier;

        /// <summary>
        /// Backing data member for the SessionName property
        /// </summary>
        [DataMember]
        private string _SessionName;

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
        /// Backing data member for the Views property
        /// </summary>
        [DataMember]
        private int _Views;

        /// <summary>
        /// Backing data member for the MinutesDelivered property
        /// </summary>
        [DataMember]
        private double _MinutesDelivered;

        /// <summary>
        /// Backing data member for the AverageMinutesDelivered property
        /// </summary>
        [DataMember]
        private double _AverageMinutesDelivered;

        /// <summary>
        /// Backing data member for the CompletionHighest property
        /// </summary>
        [DataMember]
        private long? _CompletionHighest;

        /// <summary>
        /// Backing data member for the CompletionMiddle property
        /// </summary>
        [DataMember]
        private int? _CompletionMiddle;

        /// <summary>
        /// Backing data member for the CompletionLowest property
        /// </summary>
        [DataMember]
        private byte? _CompletionLowest;

        /// <summary>
        /// Backing data member for the LastViewTime property
        /// </summary>
        [DataMember]
        private DateTime? _LastViewTime;

        /// <summary>
        /// Backing data member for the LastPosition property
        /// </summary>
        [DataMember]
        private double? _LastPosition;

        /// <summary>
        /// Extended properties for Analytics analysis
        /// </summary>
        [DataContract]
        public class GetSubfolderSummaryAnalyticsPerDeliveryAndUserResultExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public GetSubfolderSummaryAnalyticsPerDeliveryAndUserResultExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the UserId property
        /// </summary>
        public Guid UserId
        {
            // Guid.Empty when the row carried no user.
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// Get accessor for the UserName property
        /// </summary>
        public string UserName
        {
            // Any of these string fields may be null when the source value is missing; no
            // defaulting is done.
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// Get accessor for the UserFirstName property
        /// </summary>
        public string UserFirstName
        {
            get { return _UserFirstName; }
            set { _UserFirstName = value; }
        }

        /// <summary>
        /// Get accessor for the UserLastName property
        /// </summary>
        public string UserLastName
        {
            get { return _UserLastName; }
            set { _UserLastName = value; }
        }

        /// <summary>
        /// Get accessor for the Email property
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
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
        /// Get accessor for the DeliveryIdentifier property
        /// </summary>
        public string DeliveryIdentifier
        {
            get { return _DeliveryIdentifier; }
            set { _DeliveryIdentifier = value; }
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
        /// Get accessor for the FolderId property
        /// </summary>
        public int FolderId
        {
            // FolderId is the internal integer key, while FolderPublicId is the Guid form; both
            // are carried independently and are not checked against each other.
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
        /// Get accessor for the Views property
        /// </summary>
        public int Views
        {
            // Views, minutes and averages are stored exactly as supplied; AverageMinutesDelivered
            // is not recomputed from MinutesDelivered and Views here, so the three may disagree.
            get { return _Views; }
            set { _Views = value; }
        }

        /// <summary>
        /// Get accessor for the MinutesDelivered property
        /// </summary>
        public double MinutesDelivered
        {
            get { return _MinutesDelivered; }
            set { _MinutesDelivered = value; }
        }

        /// <summary>
        /// Get accessor for the AverageMinutesDelivered property
        /// </summary>
        public double AverageMinutesDelivered
        {
            // A zero-view row can carry any value here, including NaN if the source divided by
            // zero.
            get { return _AverageMinutesDelivered; }
            set { _AverageMinutesDelivered = value; }
        }

        /// <summary>
        /// Get accessor for the CompletionHighest property
        /// </summary>
        public long? CompletionHighest
        {
            // The three completion fields use different widths: long, int and byte. A byte holds
            // only 0 to 255, so CompletionLowest cannot carry larger values. Null means no figure,
            // not zero.
            get { return _CompletionHighest; }
            set { _CompletionHighest = value; }
        }

        /// <summary>
        /// Get accessor for the CompletionMiddle property
        /// </summary>
        public int? CompletionMiddle
        {
            get { return _CompletionMiddle; }
            set { _CompletionMiddle = value; }
        }

        /// <summary>
        /// Get accessor for the CompletionLowest property
        /// </summary>
        public byte? CompletionLowest
        {
            get { return _CompletionLowest; }
            set { _CompletionLowest = value; }
        }

        /// <summary>
        /// Get accessor for the LastViewTime property
        /// </summary>
        public DateTime? LastViewTime
        {
            get
            {
                // A null value passes through unchanged. An Unspecified value is relabelled as UTC
                // without shifting its ticks, and the field is rewritten on read.
                if (_LastViewTime.HasValue && _LastViewTime.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LastViewTime = DateTime.SpecifyKind(_LastViewTime.Value, DateTimeKind.Utc);
                }
                return _LastViewTime;
            }
            set
            {
                // Local-kind values are left as Local; only Unspecified is relabelled as UTC.
                _LastViewTime = value;
                if (_LastViewTime.HasValue && _LastViewTime.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LastViewTime = DateTime.SpecifyKind(_LastViewTime.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Get accessor for the LastPosition property
        /// </summary>
        public double? LastPosition
        {
            // Null means no position was recorded, distinct from 0.
            get { return _LastPosition; }
            set { _LastPosition = value; }
        }
    }
}
