/*
 * Links a user id to a session id under a 64-bit numeric id, together with a creation time, as a
 * data contract serialized from its private fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class UserSession
	{
		public UserSession()
		{
		}

		[DataContract()]
		public partial class UserSessionExtendedProperties{
		}
[DataMember()]
		private System.Int64 _ID;
[DataMember()]
		private System.Guid _UserId;
[DataMember()]
		private System.Guid _SessionId;
[DataMember()]
		private System.DateTime _CreationTime;
		public UserSession.UserSessionExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.Int64 ID
		{
			get
			{
				return _ID;
			}
			set
			{
				
				_ID = value;
			}
		}
		
		public System.Guid UserId
		{
			get
			{
				return _UserId;
			}
			set
			{
				
				_UserId = value;
			}
		}
		
		public System.Guid SessionId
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
		
		public System.DateTime CreationTime
		{
			get
			{
				
				// A deserialized value reaches the field without passing the setter, so the getter
				// also relabels an Unspecified kind as Utc and stores the relabelled value back.
				if (_CreationTime.Kind == DateTimeKind.Unspecified)
				{
					_CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
				}
				return _CreationTime;
			}
			set
			{
				
				_CreationTime = value;
				// A value with Kind Local, such as DateTime.Now, stays Local. One built from ticks
				// alone keeps the same ticks and is marked Utc.
				if (_CreationTime.Kind == DateTimeKind.Unspecified)
				{
					_CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
				}
			}
		}
		
		[DataMember()]
		private UserSessionExtendedProperties extendedProperties = new UserSession.UserSessionExtendedProperties();
	}
}
