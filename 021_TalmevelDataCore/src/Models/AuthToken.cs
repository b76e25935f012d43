/*
 * Holds one authorization token record as a serializable data contract: the owning client number,
 * the token string, an optional user, the token type, the expiry and creation times, and a JSON
 * payload. It also has a nested extended-properties holder and a sort-option enum. Serialization
 * reads and writes the private backing fields directly, so both date properties normalize their
 * kind on read as well as on write.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a record in the AuthToken table
    /// </summary>
    [DataContract]
    public class AuthToken
    {
        /// <summary>
        /// Initialized inline, so a newly constructed token has a non-null holder; the public
        /// setter can still replace it with null.
        /// </summary>
        [DataMember]
        private AuthTokenExtendedProperties extendedProperties = new AuthTokenExtendedProperties();
        public AuthTokenExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// AuthTokenId
        /// </summary>
        [DataMember]
        private long _Id;
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// The client this token belongs to
        /// </summary>
        [DataMember]
        private int _ClientId = default(int);
        /// <summary>
        /// The field starts at 0, the default of int, so an unset ClientId reads as 0 rather than
        /// as missing.
        /// </summary>
        public int ClientId
        {
            get { return _ClientId; }
            set { _ClientId = value; }
        }

        /// <summary>
        /// NVARCHAR(255), NOT NULL
        /// </summary>
        [DataMember]
        private string _TokenId;
        public string TokenId
        {
            get { return _TokenId; }
            set { _TokenId = value; }
        }

        [DataMember]
        private Guid? _UserId;
        public Guid? UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// The type of Auth token
        /// </summary>
        [DataMember]
        private OauthTokenType _TokenType;
        public OauthTokenType TokenType
        {
            get { return _TokenType; }
            set { _TokenType = value; }
        }

        /// <summary>
        /// The date this token expires (USES_DATETIME = 1, TIMEKIND = Utc)
        /// </summary>
        [DataMember]
        private DateTime _ExpireDate;
        public DateTime ExpireDate
        {
            get {
                // Deserialization writes _ExpireDate directly and skips the setter, so the getter
                // relabels an Unspecified value as Utc and stores it back. SpecifyKind keeps the
                // ticks, so 10:00 Unspecified becomes 10:00 Utc, and Local values pass through
                // unchanged.
                if (_ExpireDate.Kind == DateTimeKind.Unspecified)
                    _ExpireDate = DateTime.SpecifyKind(_ExpireDate, DateTimeKind.Utc);
                return _ExpireDate;
            }
            set {
                // Assign first, then relabel only an Unspecified kind, so Utc and Local inputs are
                // kept as given.
                _ExpireDate = value;
                if (_ExpireDate.Kind == DateTimeKind.Unspecified)
                    _ExpireDate = DateTime.SpecifyKind(_ExpireDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// The timestamp on which this authorization token was created (USES_DATETIME = 1, TIMEKIND = Utc)
        /// </summary>
        [DataMember]
        private DateTime _CreateDate;
        public DateTime CreateDate
        {
            get {
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                return _CreateDate;
            }
            set {
                _CreateDate = value;
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// The AuthCodeResponse in JSON string format
        /// </summary>
        [DataMember]
        private string _JsonCode;
        public string JsonCode
        {
            get { return _JsonCode; }
            set { _JsonCode = value; }
        }

        [DataContract]
        public class AuthTokenExtendedProperties
        {
            /// <summary>
            /// Carries no [DataMember], so DataContractSerializer leaves it out of the serialized
            /// form.
            /// </summary>
            public Guid ClientKey { get; set; }
        }

        public enum SortOptions
        {
            /// <summary>
            /// Sole member, so its underlying value is 0.
            /// </summary>
            CreateDate
        }
    }
}
