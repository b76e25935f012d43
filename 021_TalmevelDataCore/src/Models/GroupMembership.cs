/*
 * Records one user's membership in one group as a data contract. The lastUpdated timestamp is
 * relabelled from Unspecified to Utc on both read and write, and the user and group ids sit in a
 * nested object.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>Encapsulates a user's membership in a single group.</summary>
	[DataContract]
	public class GroupMembership 
	{
	    public GroupMembershipExtendedProperties ExtendedProperties
		{
		    get { return extendedProperties; }
		    set { extendedProperties = value; }
		}

		[DataMember]
		private DateTime? _lastUpdated;
		public DateTime? lastUpdated  {
			get
			{
				// The getter also relabels because deserialization fills the field directly; 09:00
				// Unspecified reads back as 09:00 Utc, and the first such read rewrites the field.
				if(_lastUpdated.HasValue)
				{

					if (_lastUpdated.Value.Kind == DateTimeKind.Unspecified)
					{
						_lastUpdated = DateTime.SpecifyKind(_lastUpdated.Value, DateTimeKind.Utc);
					}
				}
				return _lastUpdated;
			}
			set
			{
				_lastUpdated = value;
				if(_lastUpdated.HasValue)
				{

					if (_lastUpdated.Value.Kind == DateTimeKind.Unspecified)
					{
						_lastUpdated = DateTime.SpecifyKind(_lastUpdated.Value, DateTimeKind.Utc);
					}
				}
			}
		}

		/// <summary>
		/// The initializer does not run during deserialization, so this can be null if the payload
		/// omits it.
		/// </summary>
		[DataMember]
		private GroupMembershipExtendedProperties extendedProperties = new GroupMembershipExtendedProperties();
		[DataContract]
		public class GroupMembershipExtendedProperties
		{
            /// <summary>The ID of the user.</summary>
            public Guid UserId { get; set; }

            /// <summary>The numeric ID of the group.</summary>
            public int GroupId { get; set; }
		}
	}
}
