/*
 * Holds one row of token data as private [DataMember] fields for DataContractSerializer: a long
 * Id, an int ClientId, a string TokenId, an OauthTokenType, an expiry, a JSON text value and an
 * optional user Guid. Properties pass values through unchanged except ExpireDate. That property
 * relabels an Unspecified-kind value as UTC on set and again on get, so a deserialized value,
 * which skips the setter, is normalized on its first read.
 */
using Talmevel.Data.Public.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class Oauth2_GetTokensResult
    {
        [DataMember]
        private long _Id;
        [DataMember]
        private int _ClientId;
        [DataMember]
        private string _TokenId;
        [DataMember]
        private OauthTokenType _TokenType;
        [DataMember]
        private DateTime _ExpireDate;
        [DataMember]
        private string _JsonCode;
        /// <summary>
        /// Nullable, so a row with no user carries null rather than a default Guid.
        /// </summary>
        [DataMember]
        private Nullable<Guid> _UserId;
        // extended properties
        [DataMember]
        private Oauth2_GetTokensResultExtendedProperties extendedProperties = new Oauth2_GetTokensResultExtendedProperties();

        public Oauth2_GetTokensResultExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public int ClientId
        {
            get { return _ClientId; }
            set { _ClientId = value; }
        }

        public string TokenId
        {
            get { return _TokenId; }
            set { _TokenId = value; }
        }

        public OauthTokenType TokenType
        {
            get { return _TokenType; }
            set { _TokenType = value; }
        }

        public DateTime ExpireDate
        {
            get
            {
                // Only Unspecified is rewritten; a Local value is returned as is and is not
                // converted to UTC.
                if (_ExpireDate.Kind == DateTimeKind.Unspecified)
                {
                    // SpecifyKind keeps the ticks: an unspecified 23:59 expiry becomes 23:59 UTC,
                    // with no offset applied; the write-back makes later reads skip this branch.
                    _ExpireDate = DateTime.SpecifyKind(_ExpireDate, DateTimeKind.Utc);
                }
                return _ExpireDate;
            }
            set
            {
                _ExpireDate = value;
                if (_ExpireDate.Kind == DateTimeKind.Unspecified)
                {
                    _ExpireDate = DateTime.SpecifyKind(_ExpireDate, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Stored as an opaque string; nothing here parses or validates it.
        /// </summary>
        public string JsonCode
        {
            get { return _JsonCode; }
            set { _JsonCode = value; }
        }

        public Nullable<Guid> UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        [DataContract]
        public class Oauth2_GetTokensResultExtendedProperties
        {
        }
    }
}
