using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class is used to hold data read from the UserSessionBookmarks database table upon deserialization.
    /// This table stores a user session bookmark many-to-many relationship.
    /// </summary>
    [DataContract]
    public class UserSessionBookmarks
    {
        /// <summary>
        /// Created eagerly so a new instance never exposes a null ExtendedProperties.
        /// </summary>
        [DataMember]
        private UserSessionBookmarksExtendedProperties extendedProperties = new UserSessionBookmarksExtendedProperties();
        public UserSessionBookmarksExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// The pair of UserId and SessionId identifies one bookmark row; this class does nothing to
        /// prevent duplicate pairs.
        /// </summary>
        [DataMember]
        private System.Guid _userId;

        [DataMember]
        private int _sessionId;

        
        public System.Guid UserId 
        {  
            get { return _userId; }  
            set { _userId = value; }  
        }

        public int SessionId 
        {  
            get { return _sessionId; }  
            set { _sessionId = value; }  
        }
        
        /// <summary>
        /// Holds no members yet, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class UserSessionBookmarksExtendedProperties
        {
        }
    }
}
