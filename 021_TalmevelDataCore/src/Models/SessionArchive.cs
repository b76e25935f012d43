/*
 * Bundles one archived session as a flat data contract. It holds its own public id, a deletion
 * requestor's user key, a storage class number, a nullable creation value, optional affiliation
 * data, and the ids and long names of the session and its session group. Every property is a plain
 * pass-through to a private [DataMember] field, so serialization follows the fields and their
 * names. No value is checked or derived.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class SessionArchive
	{
		public SessionArchive()
		{
		}

		[DataContract()]
		public partial class SessionArchiveExtendedProperties{
		}
[DataMember()]
		private System.Guid _publicID;
[DataMember()]
		private System.String _DeletionRequestorUserKey;
[DataMember()]
		private System.Int32 _StorageClass;
/// <summary>
/// Here null is a separate state from 0. The class assigns neither, so a fresh instance holds null.
/// </summary>
[DataMember()]
		private System.Nullable<double> _ArchiveCreated;
/// <summary>
/// Nullable, unlike the other Guids, which hold Guid.Empty when never assigned.
/// </summary>
[DataMember()]
		private System.Nullable<System.Guid> _AffiliationPublicId;
[DataMember()]
		private System.String _AffiliationDescriptor;
[DataMember()]
		private System.Guid _SessionPublicId;
[DataMember()]
		private System.String _SessionLongName;
[DataMember()]
		private System.Guid _SessionGroupPublicId;
[DataMember()]
		private System.String _SessionGroupLongName;
		public SessionArchive.SessionArchiveExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.Guid PublicId
		{
			get
			{
				return _publicID;
			}
			set
			{
				
				_publicID = value;
			}
		}
		
		public System.String DeletionRequestorUserKey
		{
			get
			{
				return _DeletionRequestorUserKey;
			}
			set
			{
				
				_DeletionRequestorUserKey = value;
			}
		}
		
		/// <summary>
		/// Stored as a raw Int32 with no range check, so any value round-trips unchanged.
		/// </summary>
		public System.Int32 StorageClass
		{
			get
			{
				return _StorageClass;
			}
			set
			{
				
				_StorageClass = value;
			}
		}
		
		public System.Nullable<double> ArchiveCreated
		{
			get
			{
				return _ArchiveCreated;
			}
			set
			{
				
				_ArchiveCreated = value;
			}
		}
		
		public System.Nullable<System.Guid> AffiliationPublicId
		{
			get
			{
				return _AffiliationPublicId;
			}
			set
			{
				
				_AffiliationPublicId = value;
			}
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
		
		[DataMember()]
		private SessionArchiveExtendedProperties extendedProperties = new SessionArchive.SessionArchiveExtendedProperties();
	}
}
