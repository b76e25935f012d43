using System;
using Talmevel.Data;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a sharing connection between users
    ///
    /// This is supposed to represent a sharing connection, and link between users and owners
    /// </summary>
    [DataContract]
    public class SharingConnection
    {
        /// <summary>
        /// PublicId for uniqueness across service - stored as binary(16) in database
        /// </summary>
        [DataMember]
        private Guid _PublicId;

        /// <summary>
        /// Sender User Name for uniqueness - stored as a nvarchar(255) in database
        /// </summary>
        [DataMember]
        private string _senderUser;

        /// <summary>
        /// Recipient User Name for uniqueness - stored as a nvarchar(255) in database
        /// </summary>
        [DataMember]
        private string _recipientUser;
            
        /// <summary>
        /// Connection State - whether pending, accepted, or rejected
        /// </summary>
        [DataMember]
        private Talmevel.Data.SharingConnectionType _connectionState;

        /// <summary>
        /// AlphaUniqueIndex field for database uniqueness
        /// </summary>
        [DataMember]
        private string _alphaUniqueIndex;
        
        /// <summary>
        /// Sender User Id
        /// </summary>
        [DataMember]
        private Guid _senderUserId;
        
        /// <summary>
        /// Recipient User Id
        /// </summary>
        [DataMember]
        private Nullable<Guid> _recipientUserId;

        /// <summary>
        /// May be null after deserialization, since the initializer does not run and the setter
        /// allows null.
        /// </summary>
        [DataMember]
        private SharingConnectionExtendedProperties extendedProperties = new SharingConnectionExtendedProperties();
        public SharingConnectionExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        
        /// <summary>
        /// PublicId for uniqueness across service - stored as binary(16) in database
        /// </summary>
        public Guid PublicId
        {
            get { return this._PublicId;  }
            set { this._PublicId = value; }
        }
        
        /// <summary>
        /// Sender User Name for uniqueness - stored as a nvarchar(255) in database
        /// </summary>
        public string SenderUser
        {
            get { return this._senderUser; }
            set { this._senderUser = value; }
        }

        /// <summary>
        /// Recipient User Name for uniqueness - stored as a nvarchar(255) in database
        /// </summary>
        public string RecipientUser
        {
            get { return this._recipientUser; }
            set { this._recipientUser = value; }
        }

        /// <summary>
        /// Connection State - whether pending, accepted, or rejected
        /// </summary>
        public Talmevel.Data.SharingConnectionType ConnectionState
        {
            get { return this._connectionState; }
            // The setter does not check state transitions; any value can be assigned in any order.
            set { this._connectionState = value;  }
        }

        /// <summary>
        /// AlphaUniqueIndex field for database uniqueness
        /// </summary>
        public string AlphaUniqueIndex
        {
            // This value is carried as given; nothing in this class derives it from the sender or
            // recipient.
            get { return this._alphaUniqueIndex; }
            set { this._alphaUniqueIndex = value; }
        }
        
        /// <summary>
        /// Sender user ID
        /// </summary>
        public Guid SenderUserId
        {
            get { return this._senderUserId; }
            set { this._senderUserId = value; }
        }
        
        /// <summary>
        /// Recipient User ID
        /// </summary>
        public Nullable<Guid> RecipientUserId
        {
            get { return this._recipientUserId; }
            // Nullable while SenderUserId is not, so a connection can exist with only a recipient
            // name and no recipient ID.
            set { this._recipientUserId = value; }
        }
        
        /// <summary>
        /// Empty extension contract, serialized with the connection.
        /// </summary>
        [DataContract]
        public class SharingConnectionExtendedProperties
        {
        }
    }
}
