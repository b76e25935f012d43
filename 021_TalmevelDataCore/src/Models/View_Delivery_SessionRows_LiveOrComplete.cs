/*
 * Carries one flat row of values, grouped by field prefix into affiliation, session group, session
 * and delivery columns, plus an empty extended-properties bag, as a DataContract object. Every
 * value sits in a private [DataMember] field behind a plain get/set property, so serialization
 * reads the fields and the properties add no logic. Nothing here derives, validates or links one
 * value to another. Whatever fills the row must keep related fields consistent, such as int ids
 * and their public Guids.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// No Name or Order is given, so the contract is named after the class. DataContractSerializer
    /// writes the members in alphabetical order of their field names, not in the order declared
    /// below.
    /// </summary>
    [DataContract]
    public class View_Delivery_SessionRows_LiveOrComplete
    {
        /// <summary>
        /// Serialized under the field name extendedProperties. The initializer runs only for rows
        /// created with new, because deserialization bypasses constructors and field initializers,
        /// so a deserialized row holds whatever the payload carried, which may be null.
        /// </summary>
        [DataMember]
        private View_Delivery_SessionRows_LiveOrCompleteExtendedProperties extendedProperties = new View_Delivery_SessionRows_LiveOrCompleteExtendedProperties();

        /// <summary>
        /// The descriptor is a free string and AffiliationId is an int. The class keeps no check
        /// that they refer to the same affiliation.
        /// </summary>
        [DataMember]
        private string _AffiliationDescriptor;
        [DataMember]
        private int _AffiliationId;
        /// <summary>
        /// Session-group identity appears in three forms, SessionGroupAclId, SessionGroupId and
        /// SessionGroupPublicId, and each is assigned independently.
        /// </summary>
        [DataMember]
        private int _SessionGroupAclId;
        /// <summary>
        /// The two dropbox flags are separate bools; nothing stops IsDropboxViewable from being
        /// true while IsDropbox is false.
        /// </summary>
        [DataMember]
        private bool _SessionGroupIsDropbox;
        [DataMember]
        private bool _SessionGroupIsDropboxViewable;
        [DataMember]
        private string _SessionGroupLongName;
        [DataMember]
        private Guid _SessionGroupPublicId;
        [DataMember]
        private string _SessionLongName;
        [DataMember]
        private int _DeliveryAclId;
        /// <summary>
        /// Unlike DeliveryDuration, this is not nullable, so an unset rating reads as 0.0 rather
        /// than null. No range is enforced.
        /// </summary>
        [DataMember]
        private double _DeliveryAverageRating;
        /// <summary>
        /// Nullable, so a missing duration stays null instead of 0. Arithmetic on a double? that is
        /// null yields null, so check HasValue before computing with it.
        /// </summary>
        [DataMember]
        private double? _DeliveryDuration;
        [DataMember]
        private int _DeliveryId;
        [DataMember]
        private string _DeliveryIdentifier;
        /// <summary>
        /// Nullable here, while the two Sortable order fields below are plain ints that can never
        /// be null. The class does not compute them from this value, so the code that fills the row
        /// decides how a null order maps to a sort key.
        /// </summary>
        [DataMember]
        private int? _DeliverySpecifiedOrder;
        /// <summary>
        /// Both ends of the availability window are optional DateTimeOffset values that carry their
        /// own offsets. Comparisons between them use the UTC instant, and nothing here checks that
        /// the start precedes the end.
        /// </summary>
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowEnd;
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowStart;
        [DataMember]
        private DatabaseSessionStatus _DatabaseSessionStatus;
        /// <summary>
        /// The recorder name and SessionScheduledRemoteRecorderPublicId, declared further down as a
        /// nullable Guid, are stored separately. A name can be present while the id is null, or the
        /// reverse.
        /// </summary>
        [DataMember]
        private string _SessionScheduledRemoteRecorderName;
        [DataMember]
        private Guid _DeliveryPublicId;
        [DataMember]
        private Guid _SessionUserId;
        [DataMember]
        private double? _SessionTimesStartTime;
        /// <summary>
        /// SessionIsEnded, SessionIsBroadcast and SessionIsEditable are plain bools, each false
        /// until set. They are not cross-checked against DatabaseSessionStatus.
        /// </summary>
        [DataMember]
        private bool _SessionIsEnded;
        [DataMember]
        private string _SessionAbstract;
        [DataMember]
        private bool _SessionIsBroadcast;
        [DataMember]
        private Guid _SessionPublicId;
        [DataMember]
        private bool _SessionIsEditable;
        /// <summary>
        /// A second identifier string kept next to DeliveryIdentifier; this class does not derive
        /// one from the other.
        /// </summary>
        [DataMember]
        private string _SortableDeliveryIdentifier;
        /// <summary>
        /// The ascending and descending sort keys are two independent ints, each defaulting to 0.
        /// Keeping them in step with DeliverySpecifiedOrder and with each other is left to whatever
        /// builds the row.
        /// </summary>
        [DataMember]
        private int _SortableDeliverySpecifiedOrderAscending;
        [DataMember]
        private int _SortableDeliverySpecifiedOrderDescending;
        [DataMember]
        private bool _SessionGroupRequiresApproval;
        /// <summary>
        /// SessionGroupId and SessionId are int keys alongside the Guid public ids
        /// SessionGroupPublicId and SessionPublicId, and both forms travel in the same row.
        /// </summary>
        [DataMember]
        private int _SessionGroupId;
        [DataMember]
        private int _SessionId;

        /// <summary>
        /// Declared after the blank line, but position has no effect on the wire, since members
        /// without Order are written alphabetically. A null here is distinct from every Guid value.
        /// </summary>
        [DataMember]
        private Guid? _SessionScheduledRemoteRecorderPublicId;
        /// <summary>
        /// Fully qualified, so this field uses FolderType from Talmevel.Data.Public.Models whatever
        /// else is in scope. Changing that type's members changes what this row can carry.
        /// </summary>
        [DataMember]
        private Talmevel.Data.Public.Models.FolderType _SessionGroupFolderType;

        /// <summary>
        /// The setter accepts null, so code reading ExtendedProperties after an assignment or
        /// deserialization should not assume an instance.
        /// </summary>
        public View_Delivery_SessionRows_LiveOrCompleteExtendedProperties ExtendedProperties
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

        public string AffiliationDescriptor
        {
            get
            {
                return _AffiliationDescriptor;
            }
            set
            {
                _AffiliationDescriptor = value;
            }
        }

        public int AffiliationId
        {
            get
            {
                return _AffiliationId;
            }
            set
            {
                _AffiliationId = value;
            }
        }

        public int SessionGroupAclId
        {
            get
            {
                return _SessionGroupAclId;
            }
            set
            {
                _SessionGroupAclId = value;
            }
        }

        public bool SessionGroupIsDropbox
        {
            get
            {
                return _SessionGroupIsDropbox;
            }
            set
            {
                _SessionGroupIsDropbox = value;
            }
        }

        public bool SessionGroupIsDropboxViewable
        {
            get
            {
                return _SessionGroupIsDropboxViewable;
            }
            set
            {
                _SessionGroupIsDropboxViewable = value;
            }
        }

        public string SessionGroupLongName
        {
            get
            {
                return _SessionGroupLongName;
            }
            set
            {
                _SessionGroupLongName = value;
            }
        }

        public Guid SessionGroupPublicId
        {
            get
            {
                return _SessionGroupPublicId;
            }
            set
            {
                _SessionGroupPublicId = value;
            }
        }

        public string SessionLongName
        {
            get
            {
                return _SessionLongName;
            }
            set
            {
                _SessionLongName = value;
            }
        }

        public int DeliveryAclId
        {
            get
            {
                return _DeliveryAclId;
            }
            set
            {
                _DeliveryAclId = value;
            }
        }

        public double DeliveryAverageRating
        {
            get
            {
                return _DeliveryAverageRating;
            }
            set
            {
                _DeliveryAverageRating = value;
            }
        }

        public double? DeliveryDuration
        {
            get
            {
                return _DeliveryDuration;
            }
            set
            {
                _DeliveryDuration = value;
            }
        }

        public int DeliveryId
        {
            get
            {
                return _DeliveryId;
            }
            set
            {
                _DeliveryId = value;
            }
        }

        public string DeliveryIdentifier
        {
            get
            {
                return _DeliveryIdentifier;
            }
            set
            {
                _DeliveryIdentifier = value;
            }
        }

        public int? DeliverySpecifiedOrder
        {
            get
            {
                return _DeliverySpecifiedOrder;
            }
            set
            {
                _DeliverySpecifiedOrder = value;
            }
        }

        public DateTimeOffset? AvailabilityWindowEnd
        {
            get
            {
                return _AvailabilityWindowEnd;
            }
            set
            {
                _AvailabilityWindowEnd = value;
            }
        }

        public DateTimeOffset? AvailabilityWindowStart
        {
            get
            {
                return _AvailabilityWindowStart;
            }
            set
            {
                _AvailabilityWindowStart = value;
            }
        }

        public DatabaseSessionStatus DatabaseSessionStatus
        {
            get
            {
                return _DatabaseSessionStatus;
            }
            set
            {
                _DatabaseSessionStatus = value;
            }
        }

        public string SessionScheduledRemoteRecorderName
        {
            get
            {
                return _SessionScheduledRemoteRecorderName;
            }
            set
            {
                _SessionScheduledRemoteRecorderName = value;
            }
        }

        public Guid DeliveryPublicId
        {
            get
            {
                return _DeliveryPublicId;
            }
            set
            {
                _DeliveryPublicId = value;
            }
        }

        public Guid SessionUserId
        {
            get
            {
                return _SessionUserId;
            }
            set
            {
                _SessionUserId = value;
            }
        }

        public double? SessionTimesStartTime
        {
            get
            {
                return _SessionTimesStartTime;
            }
            set
            {
                _SessionTimesStartTime = value;
            }
        }

        public bool SessionIsEnded
        {
            get
            {
                return _SessionIsEnded;
            }
            set
            {
                _SessionIsEnded = value;
            }
        }

        public string SessionAbstract
        {
            get
            {
                return _SessionAbstract;
            }
            set
            {
                _SessionAbstract = value;
            }
        }

        public bool SessionIsBroadcast
        {
            get
            {
                return _SessionIsBroadcast;
            }
            set
            {
                _SessionIsBroadcast = value;
            }
        }

        public Guid SessionPublicId
        {
            get
            {
                return _SessionPublicId;
            }
            set
            {
                _SessionPublicId = value;
            }
        }

        public bool SessionIsEditable
        {
            get
            {
                return _SessionIsEditable;
            }
            set
            {
                _SessionIsEditable = value;
            }
        }

        public string SortableDeliveryIdentifier
        {
            get
            {
                return _SortableDeliveryIdentifier;
            }
            set
            {
                _SortableDeliveryIdentifier = value;
            }
        }

        public int SortableDeliverySpecifiedOrderAscending
        {
            get
            {
                return _SortableDeliverySpecifiedOrderAscending;
            }
            set
            {
                _SortableDeliverySpecifiedOrderAscending = value;
            }
        }

        public int SortableDeliverySpecifiedOrderDescending
        {
            get
            {
                return _SortableDeliverySpecifiedOrderDescending;
            }
            set
            {
                _SortableDeliverySpecifiedOrderDescending = value;
            }
        }

        public bool SessionGroupRequiresApproval
        {
            get
            {
                return _SessionGroupRequiresApproval;
            }
            set
            {
                _SessionGroupRequiresApproval = value;
            }
        }

        public int SessionGroupId
        {
            get
            {
                return _SessionGroupId;
            }
            set
            {
                _SessionGroupId = value;
            }
        }

        public int SessionId
        {
            get
            {
                return _SessionId;
            }
            set
            {
                _SessionId = value;
            }
        }

        public Guid? SessionScheduledRemoteRecorderPublicId
        {
            get
            {
                return _SessionScheduledRemoteRecorderPublicId;
            }
            set
            {
                _SessionScheduledRemoteRecorderPublicId = value;
            }
        }

        public Talmevel.Data.Public.Models.FolderType SessionGroupFolderType
        {
            get
            {
                return _SessionGroupFolderType;
            }
            set
            {
                _SessionGroupFolderType = value;
            }
        }

        /// <summary>
        /// Declares no members, so it serializes as an empty element. Adding a [DataMember] here
        /// extends every row's contract.
        /// </summary>
        [DataContract]
        public class View_Delivery_SessionRows_LiveOrCompleteExtendedProperties
        {
        }
    }
}
