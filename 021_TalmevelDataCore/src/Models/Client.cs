/*
 * Holds one OAuth client record as a serializable data contract: its affiliation, name, key and
 * secret, URI, enabled flag, creator, flow, access-token and client type enums, creation time and
 * token duration. A nested holder carries allowed scopes, allowed URIs, the creator name and an
 * optional client number. Each property passes straight through to a private backing field, except
 * CreateDate, which relabels an Unspecified kind as Utc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a record in the Client table
    /// </summary>
    [DataContract]
    public class Client
    {
        /// <summary>
        /// Created inline, so ExtendedProperties is non-null on a new Client, though the lists
        /// inside it start out null until assigned.
        /// </summary>
        [DataMember]
        private ClientExtendedProperties extendedProperties = new ClientExtendedProperties();
        public ClientExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// AffiliationId
        /// </summary>
        [DataMember]
        private int _AffiliationId;
        public int AffiliationId
        {
            get { return _AffiliationId; }
            set { _AffiliationId = value; }
        }

        /// <summary>
        /// ClientName
        /// </summary>
        [DataMember]
        private string _ClientName;
        public string ClientName
        {
            get { return _ClientName; }
            set { _ClientName = value; }
        }

        /// <summary>
        /// ClientKey
        /// </summary>
        [DataMember]
        private Guid _ClientKey;
        public Guid ClientKey
        {
            get { return _ClientKey; }
            set { _ClientKey = value; }
        }

        /// <summary>
        /// ClientSecret
        /// </summary>
        [DataMember]
        private string _ClientSecret;
        /// <summary>
        /// Stored and serialized as a plain string like the other members, so any serialized copy
        /// of the client includes it.
        /// </summary>
        public string ClientSecret
        {
            get { return _ClientSecret; }
            set { _ClientSecret = value; }
        }

        /// <summary>
        /// ClientUri
        /// </summary>
        [DataMember]
        private string _ClientUri;
        public string ClientUri
        {
            get { return _ClientUri; }
            set { _ClientUri = value; }
        }

        /// <summary>
        /// Enabled
        /// </summary>
        [DataMember]
        private bool _Enabled;
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// CreatorUserId
        /// </summary>
        [DataMember]
        private Guid? _CreatorUserId;
        public Guid? CreatorUserId
        {
            get { return _CreatorUserId; }
            set { _CreatorUserId = value; }
        }

        /// <summary>
        /// FlowId
        /// </summary>
        [DataMember]
        private OauthFlowType _FlowId;
        /// <summary>
        /// Despite the Id suffix, the value is the OauthFlowType enum, so callers compare it
        /// against enum members rather than raw numbers.
        /// </summary>
        public OauthFlowType FlowId
        {
            get { return _FlowId; }
            set { _FlowId = value; }
        }

        /// <summary>
        /// CreateDate
        /// </summary>
        [DataMember]
        private DateTime _CreateDate;
        public DateTime CreateDate
        {
            get
            {
                // Deserialization fills _CreateDate without running the setter, so the getter
                // relabels an Unspecified value as Utc and writes it back. SpecifyKind changes
                // only the kind, so 08:30 Unspecified becomes 08:30 Utc with the same ticks.
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                return _CreateDate;
            }
            set
            {
                // Stores the value first and then fixes only an Unspecified kind; a Local value is
                // kept as Local and not converted.
                _CreateDate = value;
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// OAuth2AccessTokenTypeId
        /// </summary>
        [DataMember]
        private OauthAccessTokenType _Oauth2AccessTokenTypeId;
        public OauthAccessTokenType Oauth2AccessTokenTypeId
        {
            get { return _Oauth2AccessTokenTypeId; }
            set { _Oauth2AccessTokenTypeId = value; }
        }

        /// <summary>
        /// TokenDuration
        /// </summary>
        [DataMember]
        private int _TokenDuration;
        public int TokenDuration
        {
            get { return _TokenDuration; }
            set { _TokenDuration = value; }
        }

        /// <summary>
        /// ClientTypeId
        /// </summary>
        [DataMember]
        private OauthClientType _ClientTypeId;
        public OauthClientType ClientTypeId
        {
            get { return _ClientTypeId; }
            set { _ClientTypeId = value; }
        }

        [DataContract]
        public class ClientExtendedProperties
        {
            /// <summary>
            /// No initializer, so this list and AllowedUris are null until a caller assigns them;
            /// check before enumerating.
            /// </summary>
            [DataMember]
            public List<OAuth2_GetClientScopesResult> AllowedScopes { get; set; }

            [DataMember]
            public List<OAuth2_GetClientAllowedUrisResult> AllowedUris { get; set; }

            [DataMember]
            public string CreatorUserName { get; set; }

            /// <summary>
            /// Nullable int, so an unset value reads as null rather than 0.
            /// </summary>
            [DataMember]
            public int? ClientId { get; set; }

        }
    }
}
