using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a record in the ASPnet_User table
    /// </summary>
    [DataContract]
    public class ASPnet_User
    {
        /// <summary>
        /// The class marks private fields as data members, so these backing fields are what gets
        /// serialized, not the properties, and a field rename changes the wire contract.
        /// </summary>
        [DataMember]
        private Guid _UserId;
        [DataMember]
        private string _UserName;
        [DataMember]
        private DateTime _LastActivityDate;
        [DataMember]
        private bool _CanRequestTranscript;
        [DataMember]
        private string _UserNameNoPrepend;
        [DataMember]
        private DateTime? _LastUserSessionTime;
        [DataMember]
        private int? _IdProviderId;
        /// <summary>
        /// The field starts as an empty instance, but the setter accepts null, so callers cannot
        /// assume ExtendedProperties is never null.
        /// </summary>
        [DataMember]
        private ASPnet_UserExtendedProperties extendedProperties = new ASPnet_UserExtendedProperties();
        public ASPnet_UserExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// ASPnet_UserId
        /// </summary>
        public Guid UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// LastActivityDate
        /// </summary>
        public DateTime LastActivityDate
        {
            get {
                // Reading normalizes an Unspecified kind to Utc and writes it back, so a value
                // restored straight into the field still comes out as Utc. Local or Utc kinds pass
                // through unchanged.
                if (_LastActivityDate.Kind == DateTimeKind.Unspecified)
                    _LastActivityDate = DateTime.SpecifyKind(_LastActivityDate, DateTimeKind.Utc);
                return _LastActivityDate;
            }
            set {
                // Values with kind Local are kept as given and are not converted to UTC; only
                // Unspecified is relabelled.
                _LastActivityDate = value;
                if (_LastActivityDate.Kind == DateTimeKind.Unspecified)
                    _LastActivityDate = DateTime.SpecifyKind(_LastActivityDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Can the User request transcripts
        /// </summary>
        public bool CanRequestTranscript
        {
            get { return _CanRequestTranscript; }
            set { _CanRequestTranscript = value; }
        }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserNameNoPrepend
        {
            get { return _UserNameNoPrepend; }
            set { _UserNameNoPrepend = value; }
        }

        /// <summary>
        /// USES_DATETIME = 1, TIMEKIND = Utc
        /// </summary>
        public DateTime? LastUserSessionTime
        {
            get
            {
                // A null value stays null; only a present value with Unspecified kind is
                // relabelled as Utc, without shifting the clock time.
                if (_LastUserSessionTime.HasValue && _LastUserSessionTime.Value.Kind == DateTimeKind.Unspecified)
                    _LastUserSessionTime = DateTime.SpecifyKind(_LastUserSessionTime.Value, DateTimeKind.Utc);
                return _LastUserSessionTime;
            }
            set
            {
                _LastUserSessionTime = value;
                if (_LastUserSessionTime.HasValue && _LastUserSessionTime.Value.Kind == DateTimeKind.Unspecified)
                    _LastUserSessionTime = DateTime.SpecifyKind(_LastUserSessionTime.Value, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// IdProviderId
        /// </summary>
        public int? IdProviderId
        {
            get { return _IdProviderId; }
            set { _IdProviderId = value; }
        }

        /// <summary>
        /// Container for ASPnet_User extended properties
        /// </summary>
        [DataContract]
        public class ASPnet_UserExtendedProperties
        {
            /// <summary>
            /// Unique key identifier
            /// </summary>
            [DataMember]
            public string Key { get; set; }

            /// <summary>
            /// The user's email
            /// </summary>
            [DataMember]
            public string Email { get; set; }

            /// <summary>
            /// The user's name
            /// </summary>
            [DataMember]
            public string Name { get; set; }

            /// <summary>
            /// The user's first name
            /// </summary>
            [DataMember]
            public string FirstName { get; set; }

            /// <summary>
            /// The user's last name
            /// </summary>
            [DataMember]
            public string LastName { get; set; }

            /// <summary>
            /// The user's initial password (needed for migration from SC to FFT)
            /// </summary>
            [DataMember]
            public string InitialPassword { get; set; }

            /// <summary>
            /// The URL to which the user should be directed when the sign up is complete 
            /// </summary>
            [DataMember]
            public string FFTTargetURL { get; set; }

            /// <summary>
            /// The id of the signup token to use.
            /// </summary>
            [DataMember]
            public string SignupTokenId { get; set; }

            /// <summary>
            /// The name of the provider the user is trying to sign up with
            /// </summary>
            [DataMember]
            public string ProviderName { get; set; }

            /// <summary>
            /// The provider authentication token for the provider
            /// </summary>
            [DataMember]
            public string ProviderAuthToken { get; set; }
        }
    }
}
