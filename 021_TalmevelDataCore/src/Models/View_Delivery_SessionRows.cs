/*
 * Flattens one delivery row together with its session, session group and affiliation data into a
 * single data contract. Every property passes straight through to a private [DataMember] field, so
 * DataContractSerializer writes the field names. Nothing here is validated or computed, and
 * nothing is kept consistent between properties. Three members are typed PlayableObjectType,
 * DatabaseSessionStatus and FolderType; the rest are primitives, strings, Guids and nullables.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class View_Delivery_SessionRows
	{
		public View_Delivery_SessionRows()
		{
		}

		[DataContract()]
		public partial class View_Delivery_SessionRowsExtendedProperties{
		}
[DataMember()]
		private System.String _AffiliationDescriptor;
[DataMember()]
		private System.Int32 _AffiliationId;
[DataMember()]
		private System.Int32 _SessionGroupAclId;
/// <summary>
/// Both dropbox flags are independent booleans that default to false, and nothing here ties
/// Viewable to IsDropbox.
/// </summary>
[DataMember()]
		private System.Boolean _SessionGroupIsDropbox;
[DataMember()]
		private System.Boolean _SessionGroupIsDropboxViewable;
[DataMember()]
		private System.String _SessionGroupLongName;
[DataMember()]
		private System.Guid _SessionGroupPublicId;
[DataMember()]
		private System.String _SessionLongName;
[DataMember()]
		private System.Int32 _DeliveryAclId;
/// <summary>
/// A plain double rather than a nullable one, so by this field alone a delivery with no rating
/// looks the same as one rated 0.
/// </summary>
[DataMember()]
		private System.Double _DeliveryAverageRating;
/// <summary>
/// Nullable, so a missing duration stays null instead of becoming 0.
/// </summary>
[DataMember()]
		private System.Nullable<double> _DeliveryDuration;
[DataMember()]
		private System.Int32 _DeliveryId;
[DataMember()]
		private System.String _DeliveryIdentifier;
/// <summary>
/// Null means no order was given. The sortable order fields further down are separate Int32 members
/// and are not derived from this one.
/// </summary>
[DataMember()]
		private System.Nullable<System.Int32> _DeliverySpecifiedOrder;
[DataMember()]
		private PlayableObjectType _DeliveryPlayableObjectType;
/// <summary>
/// DateTimeOffset carries its own offset, so unlike the DateTime models these need no Kind
/// normalization. Either end may be null on its own.
/// </summary>
[DataMember()]
		private System.Nullable<System.DateTimeOffset> _AvailabilityWindowEnd;
[DataMember()]
		private System.Nullable<System.DateTimeOffset> _AvailabilityWindowStart;
[DataMember()]
		private DatabaseSessionStatus _DatabaseSessionStatus;
[DataMember()]
		private System.String _SessionScheduledRemoteRecorderName;
/// <summary>
/// Guid fields hold Guid.Empty when a row is created and never assigned.
/// </summary>
[DataMember()]
		private System.Guid _DeliveryPublicId;
[DataMember()]
		private System.Guid _SessionUserId;
/// <summary>
/// A nullable double like the duration; null is kept distinct from 0.
/// </summary>
[DataMember()]
		private System.Nullable<double> _SessionTimesStartTime;
[DataMember()]
		private System.Boolean _SessionIsEnded;
[DataMember()]
		private System.String _SessionAbstract;
[DataMember()]
		private System.Boolean _SessionIsBroadcast;
[DataMember()]
		private System.Guid _SessionPublicId;
[DataMember()]
		private System.Boolean _SessionIsEditable;
/// <summary>
/// The three sortable values are set and read on their own. Changing DeliveryIdentifier or
/// DeliverySpecifiedOrder does not update them, so code that changes one must set the matching
/// sortable value itself to keep them consistent.
/// </summary>
[DataMember()]
		private System.String _SortableDeliveryIdentifier;
/// <summary>
/// Ascending and Descending are separate stored ints. Nothing here checks that they agree with each
/// other or with DeliverySpecifiedOrder.
/// </summary>
[DataMember()]
		private System.Int32 _SortableDeliverySpecifiedOrderAscending;
[DataMember()]
		private System.Int32 _SortableDeliverySpecifiedOrderDescending;
[DataMember()]
		private System.Boolean _SessionGroupRequiresApproval;
/// <summary>
/// The Int32 ids sit alongside the Guid public ids. SessionGroupId and SessionGroupPublicId, for
/// example, are independent fields with no link enforced here.
/// </summary>
[DataMember()]
		private System.Int32 _SessionGroupId;
[DataMember()]
		private System.Int32 _SessionId;
/// <summary>
/// Nullable, while the recorder name is a string that may be null. The two are not kept in step.
/// </summary>
[DataMember()]
		private System.Nullable<System.Guid> _SessionScheduledRemoteRecorderPublicId;
[DataMember()]
		private FolderType _SessionGroupFolderType;
		/// <summary>
		/// The setter stores whatever it is given, including null. The holder comes from the field
		/// initializer at construction and, as a [DataMember] itself, is carried through
		/// serialization.
		/// </summary>
		public View_Delivery_SessionRows.View_Delivery_SessionRowsExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.String AffiliationDescriptor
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
		
		public System.Int32 AffiliationId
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
		
		public System.Int32 SessionGroupAclId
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
		
		public System.Boolean SessionGroupIsDropbox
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
		
		public System.Boolean SessionGroupIsDropboxViewable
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
		
		public System.String SessionGroupLongName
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
		
		public System.Guid SessionGroupPublicId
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
		
		public System.String SessionLongName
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
		
		public System.Int32 DeliveryAclId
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
		
		public System.Double DeliveryAverageRating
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
		
		public System.Nullable<double> DeliveryDuration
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
		
		public System.Int32 DeliveryId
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
		
		public System.String DeliveryIdentifier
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
		
		public System.Nullable<System.Int32> DeliverySpecifiedOrder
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
		
		public PlayableObjectType DeliveryPlayableObjectType
		{
			get
			{
				return _DeliveryPlayableObjectType;
			}
			set
			{
				
				_DeliveryPlayableObjectType = value;
			}
		}
		
		public System.Nullable<System.DateTimeOffset> AvailabilityWindowEnd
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
		
		public System.Nullable<System.DateTimeOffset> AvailabilityWindowStart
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
		
		/// <summary>
		/// The property shares its name with its type. Inside this class, C# resolves an
		/// unqualified DatabaseSessionStatus to the type or the property by context.
		/// </summary>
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
		
		public System.String SessionScheduledRemoteRecorderName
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
		
		public System.Guid DeliveryPublicId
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
		
		public System.Guid SessionUserId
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
		
		public System.Nullable<double> SessionTimesStartTime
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
		
		public System.Boolean SessionIsEnded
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
		
		public System.String SessionAbstract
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
		
		public System.Boolean SessionIsBroadcast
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
		
		public System.Guid SessionPublicId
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
		
		public System.Boolean SessionIsEditable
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
		
		public System.String SortableDeliveryIdentifier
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
		
		public System.Int32 SortableDeliverySpecifiedOrderAscending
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
		
		public System.Int32 SortableDeliverySpecifiedOrderDescending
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
		
		public System.Boolean SessionGroupRequiresApproval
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
		
		public System.Int32 SessionGroupId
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
		
		public System.Int32 SessionId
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
		
		public System.Nullable<System.Guid> SessionScheduledRemoteRecorderPublicId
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
		
		/// <summary>
		/// Like the other two externally typed members, this holds its type's default value until
		/// it is set.
		/// </summary>
		public FolderType SessionGroupFolderType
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
		/// Initialized here so that a newly constructed row starts with a holder rather than null.
		/// </summary>
		[DataMember()]
		private View_Delivery_SessionRowsExtendedProperties extendedProperties = new View_Delivery_SessionRows.View_Delivery_SessionRowsExtendedProperties();
	}
}
