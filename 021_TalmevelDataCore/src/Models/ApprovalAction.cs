/*
 * Carries one approval action as a serializable record: its type and trigger, when it happened,
 * the affiliation, session group, delivery and user it concerns, a message, and whether an email
 * was sent. Each public property reads and writes its own private backing field with no checks.
 * Only the fields carry DataMember, so the field names, not the property names, form the
 * serialized contract. A nested extension type with no members travels in the same payload.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
	[DataContract]
	public class ApprovalAction
	{
		/// <summary>
		/// Because DataMember sits on the fields, renaming a field changes its serialized member
		/// name, and data written under the old name will no longer fill it. With no explicit
		/// Order, DataContractSerializer writes members alphabetically rather than in this
		/// declaration order.
		/// </summary>
		[DataMember]
		private ApprovalActionType _ActionType;
		[DataMember]
		private DateTimeOffset _ActionDate;
		[DataMember]
		private int _AffiliationId;
		[DataMember]
		private Guid _SessionGroupPublicId;
		[DataMember]
		private string _SessionGroupName;
		[DataMember]
		private Guid _DeliveryPublicId;
		[DataMember]
		private string _DeliveryName;
		[DataMember]
		private Guid _UserPublicId;
		[DataMember]
		private string _Username;
		[DataMember]
		private string _Message;
		[DataMember]
		private bool _EmailSent;
		[DataMember]
		private ApprovalTrigger _ActionTrigger;

		[DataMember]
		private ApprovalActionExtendedProperties extendedProperties = new ApprovalActionExtendedProperties();
		public ApprovalActionExtendedProperties ExtendedProperties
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
		public ApprovalActionType ActionType
		{
			get
			{
				return _ActionType;
			}
			set
			{
				_ActionType = value;
			}
		}
		public DateTimeOffset ActionDate
		{
			get
			{
				return _ActionDate;
			}
			set
			{
				_ActionDate = value;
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
		public string SessionGroupName
		{
			get
			{
				return _SessionGroupName;
			}
			set
			{
				_SessionGroupName = value;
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
		public string DeliveryName
		{
			get
			{
				return _DeliveryName;
			}
			set
			{
				_DeliveryName = value;
			}
		}
		public Guid UserPublicId
		{
			get
			{
				return _UserPublicId;
			}
			set
			{
				_UserPublicId = value;
			}
		}
		public string Username
		{
			get
			{
				return _Username;
			}
			set
			{
				_Username = value;
			}
		}
		public string Message
		{
			get
			{
				return _Message;
			}
			set
			{
				_Message = value;
			}
		}
		public bool EmailSent
		{
			get
			{
				return _EmailSent;
			}
			set
			{
				_EmailSent = value;
			}
		}
		public ApprovalTrigger ActionTrigger
		{
			get
			{
				return _ActionTrigger;
			}
			set
			{
				_ActionTrigger = value;
			}
		}



		[DataContract]
		public class ApprovalActionExtendedProperties
		{
		}
	}
}
