/*
 * Holds one external provider's import settings as a data contract, and holds nothing else:
 * [DataMember] is on each private backing field, so serialization reads and writes the fields
 * directly and skips the property accessors. Most properties are plain pass-throughs. The three
 * nullable timestamps are the exception. Both their getters and setters relabel an Unspecified
 * DateTime as Utc, so a value that reaches the field without the setter is still treated as UTC
 * once it is read. A nested ExtendedProperties object carries further settings and is replaced as
 * a whole through its property.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalProviderZoom
    {
        /// <summary>
        /// The serialized member name is the field name, underscore included, so renaming a backing
        /// field changes the stored or wire name even when the public property stays the same.
        /// </summary>
        [DataMember]
        private int _ExternalProviderId;
        /// <summary>
        /// The setter swaps the whole nested object and accepts null. The field initializer is the
        /// only thing that supplies a default, and DataContractSerializer does not run
        /// initializers, so a payload without this member leaves it null.
        /// </summary>
        public ExternalProviderZoomExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }
        public int ExternalProviderId { 
            get { return _ExternalProviderId; }
            set{_ExternalProviderId = value;}
        }

        [DataMember]
        private string _AccountId;
        public string AccountId { 
            get { return _AccountId; }
            set{_AccountId = value;}
        }

        [DataMember]
        private ExternalProviderZoomStatus _ExternalProviderZoomStatus;
        public ExternalProviderZoomStatus ExternalProviderZoomStatus { 
            get { return _ExternalProviderZoomStatus; }
            set{_ExternalProviderZoomStatus = value;}
        }

        [DataMember]
        private DateTime? _LastSuccessfulApiCall;
        public DateTime? LastSuccessfulApiCall { 
            get
            {
                // The getter normalizes as well because deserialization writes the field without
                // calling the setter. The first read of an Unspecified value therefore rewrites
                // the field itself, which gives the getter a side effect.
                if(_LastSuccessfulApiCall.HasValue)
                {

                    if (_LastSuccessfulApiCall.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // SpecifyKind relabels the value and does not shift it: 14:30 with
                        // Unspecified kind comes back as 14:30 Utc. A Local or Utc value passes
                        // through untouched, so a Local time is not converted to UTC.
                        _LastSuccessfulApiCall = DateTime.SpecifyKind(_LastSuccessfulApiCall.Value, DateTimeKind.Utc);
                    }
                }
                return _LastSuccessfulApiCall;
            }
            set
            {
                // The value is stored first and the stored copy is checked afterwards; null stays
                // null and skips the relabelling.
                _LastSuccessfulApiCall = value;
                if(_LastSuccessfulApiCall.HasValue)
                {

                    if (_LastSuccessfulApiCall.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastSuccessfulApiCall = DateTime.SpecifyKind(_LastSuccessfulApiCall.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private Int32? _DefaultSessionGroupId;
        public Int32? DefaultSessionGroupId { 
            get { return _DefaultSessionGroupId; }
            set{_DefaultSessionGroupId = value;}
        }

        [DataMember]
        private bool _AutomaticallyGrantVideoAccessToParticipants;
        public bool AutomaticallyGrantVideoAccessToParticipants { 
            get { return _AutomaticallyGrantVideoAccessToParticipants; }
            set{_AutomaticallyGrantVideoAccessToParticipants = value;}
        }

        [DataMember]
        private bool _DeleteRecordingsFromZoomAfterIngestion;
        public bool DeleteRecordingsFromZoomAfterIngestion { 
            get { return _DeleteRecordingsFromZoomAfterIngestion; }
            set{_DeleteRecordingsFromZoomAfterIngestion = value;}
        }

        [DataMember]
        private DateTime? _LastPollForMissingRecordings;
        public DateTime? LastPollForMissingRecordings { 
            get
            {
                // This uses the same read-time relabelling as LastSuccessfulApiCall, for values
                // filled in by deserialization.
                if(_LastPollForMissingRecordings.HasValue)
                {

                    if (_LastPollForMissingRecordings.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastPollForMissingRecordings = DateTime.SpecifyKind(_LastPollForMissingRecordings.Value, DateTimeKind.Utc);
                    }
                }
                return _LastPollForMissingRecordings;
            }
            set
            {
                // The setter repeats the Unspecified-to-Utc relabelling, so getter and setter
                // agree whichever path filled the field.
                _LastPollForMissingRecordings = value;
                if(_LastPollForMissingRecordings.HasValue)
                {

                    if (_LastPollForMissingRecordings.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastPollForMissingRecordings = DateTime.SpecifyKind(_LastPollForMissingRecordings.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private int? _AllowedImportUserGroupId;
        public int? AllowedImportUserGroupId { 
            get { return _AllowedImportUserGroupId; }
            set{_AllowedImportUserGroupId = value;}
        }

        [DataMember]
        private string _AlertNotificationEmailList;
        /// <summary>
        /// This is kept as one raw string; nothing in this class splits or validates the addresses
        /// in it.
        /// </summary>
        public string AlertNotificationEmailList { 
            get { return _AlertNotificationEmailList; }
            set{_AlertNotificationEmailList = value;}
        }

        [DataMember]
        private bool _AutomaticallyInviteNonTalmevelParticipants;
        public bool AutomaticallyInviteNonTalmevelParticipants { 
            get { return _AutomaticallyInviteNonTalmevelParticipants; }
            set{_AutomaticallyInviteNonTalmevelParticipants = value;}
        }

        [DataMember]
        private bool? _MapEmailsToUserNames;
        /// <summary>
        /// Being a bool?, this has three states, and null is distinct from false for anyone
        /// checking it.
        /// </summary>
        public bool? MapEmailsToUserNames { 
            get { return _MapEmailsToUserNames; }
            set{_MapEmailsToUserNames = value;}
        }

        [DataMember]
        private String _MapEmailsToUserNamesRegex;
        /// <summary>
        /// The regex and transform strings are stored exactly as given; nothing here compiles,
        /// tests or pairs them with the flag above.
        /// </summary>
        public String MapEmailsToUserNamesRegex { 
            get { return _MapEmailsToUserNamesRegex; }
            set{_MapEmailsToUserNamesRegex = value;}
        }

        [DataMember]
        private String _MapEmailsToUserNamesTransform;
        public String MapEmailsToUserNamesTransform { 
            get { return _MapEmailsToUserNamesTransform; }
            set{_MapEmailsToUserNamesTransform = value;}
        }

        [DataMember]
        private MeetingImportAutomaticImportType _AutomaticImportType;
        public MeetingImportAutomaticImportType AutomaticImportType { 
            get { return _AutomaticImportType; }
            set{_AutomaticImportType = value;}
        }

        [DataMember]
        private MeetingImportLtiImportType _LtiImportType;
        public MeetingImportLtiImportType LtiImportType { 
            get { return _LtiImportType; }
            set{_LtiImportType = value;}
        }

        [DataMember]
        private DateTime? _LastEnableDeleteRecordings;
        public DateTime? LastEnableDeleteRecordings { 
            get
            {
                // This follows the same read-time Unspecified-to-Utc relabelling as the other
                // timestamps.
                if(_LastEnableDeleteRecordings.HasValue)
                {

                    if (_LastEnableDeleteRecordings.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastEnableDeleteRecordings = DateTime.SpecifyKind(_LastEnableDeleteRecordings.Value, DateTimeKind.Utc);
                    }
                }
                return _LastEnableDeleteRecordings;
            }
            set
            {
                // The setter applies the same relabelling, so the value written and the value
                // later read carry the same Kind.
                _LastEnableDeleteRecordings = value;
                if(_LastEnableDeleteRecordings.HasValue)
                {

                    if (_LastEnableDeleteRecordings.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastEnableDeleteRecordings = DateTime.SpecifyKind(_LastEnableDeleteRecordings.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private String _MapUserNamesToEmailsRegex;
        /// <summary>
        /// This reverse-direction pair has no enabling flag of its own in this class, unlike
        /// MapEmailsToUserNames.
        /// </summary>
        public String MapUserNamesToEmailsRegex { 
            get { return _MapUserNamesToEmailsRegex; }
            set{_MapUserNamesToEmailsRegex = value;}
        }

        [DataMember]
        private String _MapUserNamesToEmailsTransform;
        public String MapUserNamesToEmailsTransform { 
            get { return _MapUserNamesToEmailsTransform; }
            set{_MapUserNamesToEmailsTransform = value;}
        }

        /// <summary>
        /// The initializer runs only on new ExternalProviderZoom(). A constructed instance starts
        /// with an all-default nested object: Guid.Empty PublicId, false flags, null strings, and
        /// MinValue for TokenExpiration.
        /// </summary>
        [DataMember]
        private ExternalProviderZoomExtendedProperties extendedProperties = new ExternalProviderZoomExtendedProperties();

        [DataContract]
        public class ExternalProviderZoomExtendedProperties
        {
            public string Description { get; set; }
            public Guid PublicId { get; set; }
            public Guid? DefaultSessionGroupPublicId { get; set; }
            public Guid? AllowedUserImportGroupPublicId { get; set; }
            public int AffiliationId { get; set; }

            public bool EnableUserMeetingFolderAndMapping { get; set; }

            public bool SendUnknownHostInviteEmails { get; set; }

            public MeetingImportCustomFolderMappingOption CustomFolderMappingOption { get; set; }

            public bool AllowPerFolderLTIOverrides { get; set; }

            public string ZoomUserEmail { get; set; }

            public string OAuthToken { get; set; }

            public string OAuthRefreshToken { get; set; }

            /// <summary>
            /// This is non-nullable, so an unset expiry reads as DateTime.MinValue rather than
            /// null. Unlike the outer timestamps, it and LockedForOAuthRefreshTimeStamp keep
            /// whatever Kind they are given.
            /// </summary>
            public DateTime TokenExpiration { get; set; }

            public DateTime? LockedForOAuthRefreshTimeStamp { get; set; }

            /// <summary>
            /// Flag to set if the group recordings are sourced from an On-Prem Zoom.
            /// </summary>
            public bool OnPremZoomRecordingSupportEnabled { get; set; }

            /// <summary>
            /// Regex applied to recording download URL
            /// </summary>
            public string OnPremZoomRecordingDownloadUrlRegex { get; set; }

            /// <summary>
            /// Transform applied to recording download URL
            /// </summary>
            public string OnPremZoomRecordingDownloadUrlTransform { get; set; }

            /// <summary>
            /// Whether SSL downloads would be disabled.
            /// </summary>
            public bool DisableSslDownloads { get; set; }
        }
    }
}
