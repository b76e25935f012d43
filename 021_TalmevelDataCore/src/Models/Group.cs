/*
 * Describes a group as a data contract, with [DataMember] on private backing fields so
 * serialization uses the fields and not the properties. The only logic is IsImplicitGroup, which
 * classifies the group by its Type. A nested extended-properties object, reached through a
 * replaceable property, holds display and permission details.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
	/// <summary>A group. Implicit groups (every user is a member of):
    /// MembershipEveryone     = 5;
    /// UserPresentByIdentifier = 6;
    /// </summary>
    [DataContract]
	public class Group 
	{
        public GroupExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

		/// <summary>
		/// The serialized name is the field name "_name", which differs in casing and prefix from
		/// the public "name" property.
		/// </summary>
		[DataMember]
		private String _name;
		public String name  { 
			get { return _name; }
			set{_name = value;}
		}

		[DataMember]
		private GroupType _type;
		public GroupType Type { 
			get { return _type; }
			set{_type = value;}
		}

		[DataMember]
		private Guid _PublicID;
		public Guid PublicID { 
			get { return _PublicID; }
			set{_PublicID = value;}
		}

		[DataMember]
		private bool _isPrivate;
		public bool isPrivate  { 
			get { return _isPrivate; }
			set{_isPrivate = value;}
		}

		[DataMember]
		private Nullable<Int32> _IdProviderId;
		public Nullable<Int32> IdProviderId  { 
			get { return _IdProviderId; }
			set{_IdProviderId = value;}
		}

        /// <summary>
        /// Returns true if the group is an implicit group
        /// </summary>
        public Boolean IsImplicitGroup()
        {
            // The result depends on Type alone; any other GroupType, including the enum's default,
            // returns false.
            return Type == GroupType.MembershipEveryone || Type == GroupType.UserPresentByIdentifier;
        }

        /// <summary>
        /// This is non-null only for constructed instances, because deserialization skips field
        /// initializers. The ExtendedProperties setter can also replace it with null.
        /// </summary>
        [DataMember]
        private GroupExtendedProperties extendedProperties = new GroupExtendedProperties();

        [DataContract]
        public class GroupExtendedProperties
        {
            /// <summary>The user that owns this group.</summary>
            public Guid? OwnerId { get; set; }

            /// <summary>
            /// This is a stored count, and nothing in this class recomputes it from memberships.
            /// </summary>
            public int MemberCount { get; set; }

            public bool IsFromEditableMembershipProvider { get; set; }

            public bool IsEditable { get; set; }

            public bool IsAccessEditable { get; set; }

            public string DisplayName { get; set; }

            public string OwnerName { get; set; }

            public bool IsMembershipViewable { get; set; }

            public string MembershipProviderName { get; set; }

            public string ExternalContext { get; set; }
        }
    }
}
