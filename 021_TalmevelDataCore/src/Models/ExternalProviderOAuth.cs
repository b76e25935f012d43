/*
 * Stores one account's link to an external identity provider, with its ids, provider type, token
 * strings, a token expiry and a lock timestamp. All persisted state sits in the private
 * [DataMember] fields. The public properties pass values through, except the two nullable
 * timestamps, which relabel an Unspecified Kind as Utc on both set and get. Normalizing in the
 * getter covers values written straight into the fields by deserialization, which never runs the
 * setter.
 */
using Talmevel.Data;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalProviderOAuth
    {
        public ExternalProviderOAuthExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string AccountId
        {
            get { return _AccountId; }
            set { _AccountId = value; }
        }

        public string ExternalUserId
        {
            get { return _ExternalUserId; }
            set { _ExternalUserId = value; }
        }

        public ExternalProviderType ExternalProviderType
        {
            get { return _ExternalProviderType; }
            set { _ExternalProviderType = value; }
        }

        /// <summary>
        /// Holds the token text exactly as assigned; nothing here formats, validates or checks it
        /// against TokenExpiration.
        /// </summary>
        public string OAuthToken
        {
            get { return _OAuthToken; }
            set { _OAuthToken = value; }
        }

        public string OAuthRefreshToken
        {
            get { return _OAuthRefreshToken; }
            set { _OAuthRefreshToken = value; }
        }
        /// <summary>
        /// Null stays null, and only a present value with Unspecified kind is relabelled. The clock
        /// time is kept, so 09:00 Unspecified reads back as 09:00 Utc rather than being converted
        /// from local time.
        /// </summary>
        public DateTime? TokenExpiration
        {
            get {
                if (_TokenExpiration.HasValue && _TokenExpiration.Value.Kind == DateTimeKind.Unspecified)
                {
                    _TokenExpiration = DateTime.SpecifyKind(_TokenExpiration.Value, DateTimeKind.Utc);
                }
                return _TokenExpiration; }
            set 
            {
                _TokenExpiration = value;
                if (_TokenExpiration.HasValue && _TokenExpiration.Value.Kind == DateTimeKind.Unspecified)
                {
                    _TokenExpiration = DateTime.SpecifyKind(_TokenExpiration.Value, DateTimeKind.Utc);
                }
            }
        }
        /// <summary>
        /// Follows the same rule as TokenExpiration. HasValue is tested before .Value because
        /// reading .Value on a null DateTime? throws InvalidOperationException.
        /// </summary>
        public DateTime? LockedForOAuthRefreshTimeStamp
        {
            get {
                if (_LockedForOAuthRefreshTimeStamp.HasValue && _LockedForOAuthRefreshTimeStamp.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LockedForOAuthRefreshTimeStamp = DateTime.SpecifyKind(_LockedForOAuthRefreshTimeStamp.Value, DateTimeKind.Utc);
                }
                return _LockedForOAuthRefreshTimeStamp; }
            set 
            {
                _LockedForOAuthRefreshTimeStamp = value;
                if (_LockedForOAuthRefreshTimeStamp.HasValue && _LockedForOAuthRefreshTimeStamp.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LockedForOAuthRefreshTimeStamp = DateTime.SpecifyKind(_LockedForOAuthRefreshTimeStamp.Value, DateTimeKind.Utc);
                }
            }
        }
        /// <summary>
        /// New objects get an empty instance from this initializer; the nested type has no data
        /// members, so it carries no values either way.
        /// </summary>
        [DataMember]
        private ExternalProviderOAuthExtendedProperties extendedProperties = new ExternalProviderOAuthExtendedProperties();
        [DataMember]
        private string _AccountId;
        [DataMember]
        private string _ExternalUserId;
        [DataMember]
        private ExternalProviderType _ExternalProviderType;
        [DataMember]
        private string _OAuthToken;
        [DataMember]
        private string _OAuthRefreshToken;
        [DataMember]
        private DateTime? _TokenExpiration;
        [DataMember]
        private DateTime? _LockedForOAuthRefreshTimeStamp;
        
        [DataContract]
        public class ExternalProviderOAuthExtendedProperties
        {
        }
    }
}
