/*
 * Flattens one open session, together with its session group and affiliation, into a single
 * serializable record. The group and the session each appear twice, once by int id and once by
 * public Guid. Alongside these are long names, the group's ACL id and dropbox flag, the session's
 * user, and four session state flags. Each value sits in a private DataMember field behind a
 * property that reads and writes it without checks.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Session_OpenSessions
    {
        [DataMember]
        private int _AffiliationId;
        /// <summary>
        /// The int id and the Guid id for the same group are independent fields. They are set
        /// separately and never checked against each other.
        /// </summary>
        [DataMember]
        private int _SessionGroupId;
        [DataMember]
        private Guid _SessionGroupPublicId;
        [DataMember]
        private string _SessionGroupLongName;
        [DataMember]
        private int _SessionGroupAclId;
        [DataMember]
        private bool _SessionGroupIsDropbox;
        /// <summary>
        /// The same holds for SessionId and SessionPublicId: a missing int id reads as 0 and a
        /// missing Guid as Guid.Empty.
        /// </summary>
        [DataMember]
        private int _SessionId;
        [DataMember]
        private Guid _SessionPublicId;
        [DataMember]
        private string _SessionLongName;
        [DataMember]
        private Guid _SessionUserId;
        /// <summary>
        /// The four session flags are independent bools with no enforced relation between them, and
        /// each defaults to false when unset or absent from the payload.
        /// </summary>
        [DataMember]
        private bool _SessionIsStarted;
        [DataMember]
        private bool _SessionIsFullyPackaged;
        [DataMember]
        private bool _SessionIsBroadcast;
        [DataMember]
        private bool _SessionHasRecorderEverStarted;
	
	    /// <summary>
	    /// With DataContractSerializer this initializer runs only on construction, not on
	    /// deserialization, so a payload without this member leaves the field null.
	    /// </summary>
	    [DataMember]
		private View_Session_OpenSessionsExtendedProperties extendedProperties = new View_Session_OpenSessionsExtendedProperties();
		public View_Session_OpenSessionsExtendedProperties ExtendedProperties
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
		public bool SessionIsStarted
		{
			get
			{
				return _SessionIsStarted;
			}
			set
			{
				_SessionIsStarted = value;
			}
		}
		public bool SessionIsFullyPackaged
		{
			get
			{
				return _SessionIsFullyPackaged;
			}
			set
			{
				_SessionIsFullyPackaged = value;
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
		public bool SessionHasRecorderEverStarted
		{
			get
			{
				return _SessionHasRecorderEverStarted;
			}
			set
			{
				_SessionHasRecorderEverStarted = value;
			}
		}



		[DataContract]
		public class View_Session_OpenSessionsExtendedProperties
		{
		}
	}
}
