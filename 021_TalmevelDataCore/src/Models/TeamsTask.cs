/*
 * Holds one Teams recording import task as a data contract: a meeting-integration Guid, drive and
 * item identifiers, a download URL, display and file names, host and channel text, and four
 * nullable timestamps. Each value lives in a private field marked DataMember, so a serializer that
 * honours the contract reads and writes the fields directly, and the public properties are thin
 * accessors over them. The timestamp properties relabel an Unspecified DateTime as Utc both on
 * assignment and on read. The read path covers values that a serializer wrote straight into a
 * field. An empty nested contract fills the extended-properties slot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The suppression only silences the CA1716 naming rule for the ExtendedProperties member
    /// during code analysis; it has no effect at run time or on serialization.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Talmevel.Data.Core.Models.TeamsTask.ExtendedProperties", Justification="Yes this class does only have one property at the moment, but we plan on adding more.")]
    [DataContract]
    public class TeamsTask
    {
        /// <summary>
        /// With DataMember on a field and no Name given, the serialized member name is the field
        /// name, here "extendedProperties". Renaming any field in this class changes the wire
        /// format, and older payloads then no longer fill it. A serializer that creates objects
        /// without running constructors, as DataContractSerializer does, also skips this
        /// initializer, so after deserialization the field holds only what the payload carried.
        /// </summary>
        [DataMember]
        private TeamsTaskExtendedProperties extendedProperties = new TeamsTaskExtendedProperties();
        public TeamsTaskExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }
            // There is no null check: assigning null stores null, so readers of ExtendedProperties
            // cannot assume an instance is there.
            set
            {
                extendedProperties = value;
            }
        }

        /// <summary>
        /// When never assigned, this reads back as Guid.Empty; nothing here checks that it was set.
        /// </summary>
        [DataMember]
        private Guid _MeetingIntegrationEntityPublicId;
        public Guid MeetingIntegrationEntityPublicId
        {
            get
            {
                return _MeetingIntegrationEntityPublicId;
            }
            set
            {
                _MeetingIntegrationEntityPublicId = value;
            }
        }

        [DataMember]
        private string _RecordingDriveId;
        public string RecordingDriveId
        {
            get
            {
                return _RecordingDriveId;
            }
            set
            {
                _RecordingDriveId = value;
            }
        }

        [DataMember]
        private string _RecordingItemId;
        public string RecordingItemId
        {
            get
            {
                return _RecordingItemId;
            }
            set
            {
                _RecordingItemId = value;
            }
        }

        /// <summary>
        /// Kept as plain text; nothing parses it as a URI, so empty or malformed strings are stored
        /// as given.
        /// </summary>
        [DataMember]
        private string _RecordingDownloadUrl;
        public string RecordingDownloadUrl
        {
            get
            {
                return _RecordingDownloadUrl;
            }
            set
            {
                _RecordingDownloadUrl = value;
            }
        }

        [DataMember]
        private string _RecordingName;
        public string RecordingName
        {
            get
            {
                return _RecordingName;
            }
            set
            {
                _RecordingName = value;
            }
        }

        [DataMember]
        private string _RecordingFileName;
        public string RecordingFileName
        {
            get
            {
                return _RecordingFileName;
            }
            set
            {
                _RecordingFileName = value;
            }
        }

        [DataMember]
        private DateTime? _RecordingCreatedTime;
        public DateTime? RecordingCreatedTime
        {
            get
            {
                // A serializer writing _RecordingCreatedTime directly skips the setter, so an
                // Unspecified value can sit in the field. This read relabels it and writes the
                // result back, which means calling the getter changes the stored field.
                if (_RecordingCreatedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingCreatedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // SpecifyKind changes only the Kind flag, not the ticks: 14:30 Unspecified
                        // becomes 14:30 Utc, with no shift by the machine's offset. Values that
                        // are already Local or Utc pass through unchanged.
                        _RecordingCreatedTime = DateTime.SpecifyKind(_RecordingCreatedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _RecordingCreatedTime;
            }
            set
            {
                // The value is stored first and normalized in place afterwards, so null stays null
                // and a Local value keeps its Local kind and clock time.
                _RecordingCreatedTime = value;

                if (_RecordingCreatedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingCreatedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingCreatedTime = DateTime.SpecifyKind(_RecordingCreatedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _RecordingStartedTime;
        public DateTime? RecordingStartedTime
        {
            get
            {
                // Uses the same lazy relabeling as the created-time getter; a null field is
                // returned as null without any Kind check.
                if (_RecordingStartedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingStartedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingStartedTime = DateTime.SpecifyKind(_RecordingStartedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _RecordingStartedTime;
            }
            set
            {
                _RecordingStartedTime = value;

                if (_RecordingStartedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingStartedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingStartedTime = DateTime.SpecifyKind(_RecordingStartedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _ProcessingStartedTime;
        public DateTime? ProcessingStartedTime
        {
            get
            {
                if (_ProcessingStartedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_ProcessingStartedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _ProcessingStartedTime = DateTime.SpecifyKind(_ProcessingStartedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _ProcessingStartedTime;
            }
            set
            {
                _ProcessingStartedTime = value;

                // Because the setter relabels, a caller who sets an Unspecified value and reads it
                // back gets the same tick count but Kind Utc.
                if (_ProcessingStartedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_ProcessingStartedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _ProcessingStartedTime = DateTime.SpecifyKind(_ProcessingStartedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _UploadCompletedTime;
        public DateTime? UploadCompletedTime
        {
            get
            {
                if (_UploadCompletedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_UploadCompletedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _UploadCompletedTime = DateTime.SpecifyKind(_UploadCompletedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _UploadCompletedTime;
            }
            set
            {
                _UploadCompletedTime = value;

                if (_UploadCompletedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_UploadCompletedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _UploadCompletedTime = DateTime.SpecifyKind(_UploadCompletedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        /// <summary>
        /// Stored as given; no address format check is made.
        /// </summary>
        [DataMember]
        private string _HostEmail;
        public string HostEmail
        {
            get
            {
                return _HostEmail;
            }
            set
            {
                _HostEmail = value;
            }
        }

        [DataMember]
        private string _HostDisplayName;
        public string HostDisplayName
        {
            get
            {
                return _HostDisplayName;
            }
            set
            {
                _HostDisplayName = value;
            }
        }

        [DataMember]
        private string _ChannelName;
        public string ChannelName
        {
            get
            {
                return _ChannelName;
            }
            set
            {
                _ChannelName = value;
            }
        }

        /// <summary>
        /// Has no members, so it serializes as an empty object; anything added here is left out of
        /// the contract unless it is marked DataMember.
        /// </summary>
        [DataContract]
        public class TeamsTaskExtendedProperties
        {
        }
    }
}
