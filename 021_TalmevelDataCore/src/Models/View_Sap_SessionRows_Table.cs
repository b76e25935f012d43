/*
 * Holds one row that joins affiliation, session group, session and delivery values into a flat
 * data contract, with each field a private DataMember behind a property that only reads or writes
 * it. The serializer reads and writes the private fields directly, so no property logic runs
 * during serialization or deserialization, and no property here validates, converts or links one
 * value to another. Integer ids and Guid public ids for the same session, group and delivery are
 * stored side by side, and nothing in the class keeps them or any other pair of values consistent.
 * Whoever fills a row decides every value.
 */
using Talmevel.Data.Public.Models;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a row in the sap session rows table
    ///
    /// This is supposed to represent a single authorization row for a user and their session
    /// </summary>
    [DataContract]
    public class View_Sap_SessionRows_Table
    {
        /// <summary>
        /// With no Name given in DataMember, each field name, underscore included, becomes the
        /// member name in the serialized contract. Renaming _AffiliationDescriptor or any other
        /// field therefore changes the contract, and payloads written under the old name no longer
        /// fill it. Without an Order, DataContractSerializer writes members alphabetically, so
        /// moving declarations around does not change the wire format.
        /// </summary>
        [DataMember]
        private String _AffiliationDescriptor;

        /// <summary>
        /// Non-nullable value fields like this Int32 are not required by the contract. When a
        /// payload omits one, it keeps its default (0, false or Guid.Empty), which cannot be told
        /// apart from a real zero.
        /// </summary>
        [DataMember]
        private Int32 _AffiliationId;

        [DataMember]
        private Int32 _SessionGroupAclId;

        [DataMember]
        private Boolean _SessionGroupIsDropbox;

        [DataMember]
        private Boolean _SessionGroupIsDropboxViewable;

        [DataMember]
        private String _SessionGroupLongName;

        [DataMember]
        private Guid _SessionGroupPublicId;

        [DataMember]
        private String _SessionLongName;

        [DataMember]
        private Int32 _DeliveryAclId;

        [DataMember]
        private Double _DeliveryAverageRating;

        /// <summary>
        /// Because this field is nullable, a missing duration stays null rather than becoming 0.
        /// Readers of DeliveryDuration must check HasValue, whereas DeliveryAverageRating above
        /// always holds a number, 0 when it was never set.
        /// </summary>
        [DataMember]
        private Nullable<Double> _DeliveryDuration;

        [DataMember]
        private Int32 _DeliveryId;

        [DataMember]
        private String _DeliveryIdentifier;

        /// <summary>
        /// DeliverySpecifiedOrder may be null, while the two Sortable order fields further down are
        /// plain Int32 values. The class never derives one from the other, so the code filling the
        /// row must set all three together.
        /// </summary>
        [DataMember]
        private Nullable<Int32> _DeliverySpecifiedOrder;

        [DataMember]
        private PlayableObjectType _DeliveryPlayableObjectType;

        /// <summary>
        /// Both window bounds are DateTimeOffset values that carry their own offset, so no
        /// DateTimeKind fix-up happens on them. Either bound may be null on its own, and nothing
        /// here checks that start comes before end.
        /// </summary>
        [DataMember]
        private Nullable<DateTimeOffset> _AvailabilityWindowEnd;

        [DataMember]
        private Nullable<DateTimeOffset> _AvailabilityWindowStart;

        [DataMember]
        private DatabaseSessionStatus _DatabaseSessionStatus;

        [DataMember]
        private String _SessionScheduledRemoteRecorderName;

        [DataMember]
        private Guid _DeliveryPublicId;

        [DataMember]
        private Guid _SessionUserId;

        /// <summary>
        /// This is a nullable Double, not a date type, and the class neither converts nor scales
        /// it. Any unit or epoch is set by whoever writes it.
        /// </summary>
        [DataMember]
        private Nullable<Double> _SessionStartTime;

        [DataMember]
        private Boolean _SessionIsEnded;

        [DataMember]
        private String _SessionAbstract;

        [DataMember]
        private Boolean _SessionIsBroadcast;

        [DataMember]
        private Guid _SessionPublicId;

        [DataMember]
        private Boolean _SessionIsEditable;

        /// <summary>
        /// This field is stored separately from DeliveryIdentifier. Setting one leaves the other
        /// unchanged, so sorting by this field and displaying DeliveryIdentifier only agree if both
        /// were filled from the same source.
        /// </summary>
        [DataMember]
        private String _SortableDeliveryIdentifier;

        [DataMember]
        private Int32 _SortableDeliverySpecifiedOrderAscending;

        [DataMember]
        private Int32 _SortableDeliverySpecifiedOrderDescending;

        [DataMember]
        private Boolean _SessionGroupRequiresApproval;

        [DataMember]
        private Int32 _SessionGroupId;

        /// <summary>
        /// The row keeps the Int32 SessionId as well as SessionPublicId, and SessionGroupId as well
        /// as SessionGroupPublicId. Nothing here checks that each pair names the same record.
        /// </summary>
        [DataMember]
        private Int32 _SessionId;

        [DataMember]
        private Nullable<Guid> _SessionScheduledRemoteRecorderPublicId;

        [DataMember]
        private FolderType _SessionGroupFolderType;

        /// <summary>
        /// This is the only Int64 id in the row. Copying it into an Int32 would need a checked
        /// conversion to avoid silent truncation.
        /// </summary>
        [DataMember]
        private Int64 _SapAncestorSecurableId;

        /// <summary>
        /// DataContractSerializer does not run field initializers when it creates an instance, so
        /// this new object exists only for rows built with new. A deserialized row whose payload
        /// lacks this member, or carries it as null, has a null ExtendedProperties.
        /// </summary>
        [DataMember]
        private View_Sap_SessionRows_TableExtendedProperties extendedProperties = new View_Sap_SessionRows_TableExtendedProperties();
        /// <summary>
        /// The getter returns the same stored instance each time, so changes made through it stay
        /// with the row. The setter accepts null without any check.
        /// </summary>
        public View_Sap_SessionRows_TableExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public String AffiliationDescriptor
        {
            get { return this._AffiliationDescriptor; }
            set { this._AffiliationDescriptor = value; }
        }

        public Int32 AffiliationId
        {
            get { return this._AffiliationId; }
            set { this._AffiliationId = value; }
        }

        public Int32 SessionGroupAclId
        {
            get { return this._SessionGroupAclId; }
            set { this._SessionGroupAclId = value; }
        }

        public Boolean SessionGroupIsDropbox
        {
            get { return this._SessionGroupIsDropbox; }
            set { this._SessionGroupIsDropbox = value; }
        }

        public Boolean SessionGroupIsDropboxViewable
        {
            get { return this._SessionGroupIsDropboxViewable; }
            set { this._SessionGroupIsDropboxViewable = value; }
        }

        public String SessionGroupLongName
        {
            get { return this._SessionGroupLongName; }
            set { this._SessionGroupLongName = value; }
        }

        public Guid SessionGroupPublicId
        {
            get { return this._SessionGroupPublicId; }
            set { this._SessionGroupPublicId = value; }
        }

        public String SessionLongName
        {
            get { return this._SessionLongName; }
            set { this._SessionLongName = value; }
        }

        public Int32 DeliveryAclId
        {
            get { return this._DeliveryAclId; }
            set { this._DeliveryAclId = value; }
        }

        public Double DeliveryAverageRating
        {
            get { return this._DeliveryAverageRating; }
            set { this._DeliveryAverageRating = value; }
        }

        public Nullable<Double> DeliveryDuration
        {
            get { return this._DeliveryDuration; }
            set { this._DeliveryDuration = value; }
        }

        public Int32 DeliveryId
        {
            get { return this._DeliveryId; }
            set { this._DeliveryId = value; }
        }

        public String DeliveryIdentifier
        {
            get { return this._DeliveryIdentifier; }
            set { this._DeliveryIdentifier = value; }
        }

        public Nullable<Int32> DeliverySpecifiedOrder
        {
            get { return this._DeliverySpecifiedOrder; }
            set { this._DeliverySpecifiedOrder = value; }
        }

        public PlayableObjectType DeliveryPlayableObjectType
        {
            get { return this._DeliveryPlayableObjectType; }
            set { this._DeliveryPlayableObjectType = value; }
        }

        public Nullable<DateTimeOffset> AvailabilityWindowEnd
        {
            get { return this._AvailabilityWindowEnd; }
            set { this._AvailabilityWindowEnd = value; }
        }

        public Nullable<DateTimeOffset> AvailabilityWindowStart
        {
            get { return this._AvailabilityWindowStart; }
            set { this._AvailabilityWindowStart = value; }
        }

        public DatabaseSessionStatus DatabaseSessionStatus
        {
            get { return this._DatabaseSessionStatus; }
            set { this._DatabaseSessionStatus = value; }
        }

        public String SessionScheduledRemoteRecorderName
        {
            get { return this._SessionScheduledRemoteRecorderName; }
            set { this._SessionScheduledRemoteRecorderName = value; }
        }

        public Guid DeliveryPublicId
        {
            get { return this._DeliveryPublicId; }
            set { this._DeliveryPublicId = value; }
        }

        public Guid SessionUserId
        {
            get { return this._SessionUserId; }
            set { this._SessionUserId = value; }
        }

        public Nullable<Double> SessionStartTime
        {
            get { return this._SessionStartTime; }
            set { this._SessionStartTime = value; }
        }

        public Boolean SessionIsEnded
        {
            get { return this._SessionIsEnded; }
            set { this._SessionIsEnded = value; }
        }

        public String SessionAbstract
        {
            get { return this._SessionAbstract; }
            set { this._SessionAbstract = value; }
        }

        public Boolean SessionIsBroadcast
        {
            get { return this._SessionIsBroadcast; }
            set { this._SessionIsBroadcast = value; }
        }

        public Guid SessionPublicId
        {
            get { return this._SessionPublicId; }
            set { this._SessionPublicId = value; }
        }

        public Boolean SessionIsEditable
        {
            get { return this._SessionIsEditable; }
            set { this._SessionIsEditable = value; }
        }

        public String SortableDeliveryIdentifier
        {
            get { return this._SortableDeliveryIdentifier; }
            set { this._SortableDeliveryIdentifier = value; }
        }

        public Int32 SortableDeliverySpecifiedOrderAscending
        {
            get { return this._SortableDeliverySpecifiedOrderAscending; }
            set { this._SortableDeliverySpecifiedOrderAscending = value; }
        }

        public Int32 SortableDeliverySpecifiedOrderDescending
        {
            get { return this._SortableDeliverySpecifiedOrderDescending; }
            set { this._SortableDeliverySpecifiedOrderDescending = value; }
        }

        public Boolean SessionGroupRequiresApproval
        {
            get { return this._SessionGroupRequiresApproval;  }
            set { this._SessionGroupRequiresApproval = value; }
        }

        public Int32 SessionGroupId
        {
            get { return this._SessionGroupId; }
            set { this._SessionGroupId = value; }
        }

        public Int32 SessionId
        {
            get { return this._SessionId; }
            set { this._SessionId = value; }
        }

        public Nullable<Guid> SessionScheduledRemoteRecorderPublicId
        {
            get { return this._SessionScheduledRemoteRecorderPublicId; }
            set { this._SessionScheduledRemoteRecorderPublicId = value; }
        }

        public FolderType SessionGroupFolderType
        {
            get { return this._SessionGroupFolderType; }
            set { this._SessionGroupFolderType = value; }
        }

        public Int64 SapAncestorSecurableId
        {
            get { return this._SapAncestorSecurableId; }
            set { this._SapAncestorSecurableId = value; }
        }

        /// <summary>
        /// The nested contract declares no members, so it serializes as an empty element. Any
        /// property added to it needs its own DataMember to travel with the row.
        /// </summary>
        [DataContract]
        public class View_Sap_SessionRows_TableExtendedProperties
        {
        }
    }
}
