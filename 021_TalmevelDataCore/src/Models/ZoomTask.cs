/*
 * Holds one Zoom recording import task as a data contract: an integer provider id, recording and
 * meeting identifiers, a required start time, six nullable timestamps, a download token, the host
 * email, an LTI folder context and two nullable flags. All state is in private DataMember fields,
 * which a contract serializer reads and writes directly; the properties wrap them. Every DateTime
 * property relabels an Unspecified value as Utc on assignment and on read. The read path handles
 * values deserialized straight into a field. The two bool? flags keep null apart from false, and
 * an empty nested contract fills the extended-properties slot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Only affects the CA1716 naming check on ExtendedProperties during code analysis, not
    /// run-time behaviour.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Talmevel.Data.Core.Models.ZoomTask.ExtendedProperties", Justification="Yes this class does only have one property at the moment, but we plan on adding more.")]
    [DataContract]
    public class ZoomTask
    {
        /// <summary>
        /// Serialized under the field name "extendedProperties"; renaming fields here changes the
        /// wire names. A serializer that skips constructors never runs this initializer, so the
        /// field then holds only what the payload carried.
        /// </summary>
        [DataMember]
        private ZoomTaskExtendedProperties extendedProperties = new ZoomTaskExtendedProperties();
        public ZoomTaskExtendedProperties ExtendedProperties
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

        /// <summary>
        /// This is an int, not a Guid as in the Webex model; when unset it reads 0, and nothing
        /// distinguishes that from an assigned 0.
        /// </summary>
        [DataMember]
        private int _ExternalProviderZoomId;
        public int ExternalProviderZoomId
        {
            get
            {
                return _ExternalProviderZoomId;
            }
            set
            {
                _ExternalProviderZoomId = value;
            }
        }

        /// <summary>
        /// An opaque string; no format is checked and no link to MeetingId is enforced.
        /// </summary>
        [DataMember]
        private string _RecordingId;
        public string RecordingId
        {
            get
            {
                return _RecordingId;
            }
            set
            {
                _RecordingId = value;
            }
        }

        [DataMember]
        private string _MeetingId;
        public string MeetingId
        {
            get
            {
                return _MeetingId;
            }
            set
            {
                _MeetingId = value;
            }
        }

        [DataMember]
        private DateTime _RecordingStartTime;
        /// <summary>
        /// Non-nullable, so a task never given a start time reports DateTime.MinValue with Kind Utc
        /// instead of null. This happens because default(DateTime) has Kind Unspecified and is
        /// relabeled here.
        /// </summary>
        public DateTime RecordingStartTime {
            get
            {
                // JS dates are UTC. This conversion prevents serialization issues.
                if (_RecordingStartTime.Kind == DateTimeKind.Unspecified)
                {
                    // Only the Kind flag changes: 16:00 Unspecified becomes the same 16:00 marked
                    // Utc, not shifted by any offset. The result is written back, so reading this
                    // property can modify the field.
                    _RecordingStartTime = DateTime.SpecifyKind(_RecordingStartTime, DateTimeKind.Utc);
                }

                return _RecordingStartTime;
            }
            set
            {
                // Stored first, then relabeled if Unspecified; Local and Utc inputs are kept as
                // given.
                _RecordingStartTime = value;

                // JS dates are UTC. This conversion prevents serialization issues.
                if (_RecordingStartTime.Kind == DateTimeKind.Unspecified)
                {
                    _RecordingStartTime = DateTime.SpecifyKind(_RecordingStartTime, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private DateTime? _WebhookEventReceivedTime;
        public DateTime? WebhookEventReceivedTime
        {
            get
            {
                // Null is returned untouched; only a present Unspecified value is relabeled and
                // written back.
                if (_WebhookEventReceivedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_WebhookEventReceivedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _WebhookEventReceivedTime = DateTime.SpecifyKind(_WebhookEventReceivedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _WebhookEventReceivedTime;
            }
            set
            {
                // Setting null clears the timestamp, and the Kind check below is skipped for it.
                _WebhookEventReceivedTime = value;

                if (_WebhookEventReceivedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_WebhookEventReceivedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _WebhookEventReceivedTime = DateTime.SpecifyKind(_WebhookEventReceivedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        /// <summary>
        /// None of the timestamp setters look at each other, so any ordering between the webhook,
        /// processing, upload and transcript times is left to callers.
        /// </summary>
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
                // This read-side relabeling is what normalizes deserialized values, since
                // deserialization sets the field without calling the setter.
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
        /// Follows the same pattern as the other timestamps: nullable, null kept as null, and
        /// Unspecified turned into Utc on set and on get.
        /// </summary>
        [DataMember]
        private DateTime? _TranscriptReceivedTime;
        public DateTime? TranscriptReceivedTime
        {
            get
            {
                if (_TranscriptReceivedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_TranscriptReceivedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _TranscriptReceivedTime = DateTime.SpecifyKind(_TranscriptReceivedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _TranscriptReceivedTime;
            }
            set
            {
                _TranscriptReceivedTime = value;

                if (_TranscriptReceivedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_TranscriptReceivedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _TranscriptReceivedTime = DateTime.SpecifyKind(_TranscriptReceivedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _TranscriptUploadedTime;
        public DateTime? TranscriptUploadedTime
        {
            get
            {
                if (_TranscriptUploadedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_TranscriptUploadedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _TranscriptUploadedTime = DateTime.SpecifyKind(_TranscriptUploadedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _TranscriptUploadedTime;
            }
            set
            {
                _TranscriptUploadedTime = value;

                // DateTime equality compares ticks only, so the relabeled value still equals the
                // Unspecified value the caller passed in, even though Kind now reads Utc.
                if (_TranscriptUploadedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_TranscriptUploadedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _TranscriptUploadedTime = DateTime.SpecifyKind(_TranscriptUploadedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _RecordingDeletedTime;
        public DateTime? RecordingDeletedTime
        {
            get
            {
                // A stored deletion time is relabeled on read like the others; a null field means
                // none is stored, and null is returned untouched.
                if (_RecordingDeletedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingDeletedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingDeletedTime = DateTime.SpecifyKind(_RecordingDeletedTime.Value, DateTimeKind.Utc);
                    }
                }
                return _RecordingDeletedTime;
            }
            set
            {
                _RecordingDeletedTime = value;

                if (_RecordingDeletedTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingDeletedTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingDeletedTime = DateTime.SpecifyKind(_RecordingDeletedTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        /// <summary>
        /// Held as a plain DataMember string, so it is written into every serialized copy of the
        /// task like any other field. No masking or expiry is applied here.
        /// </summary>
        [DataMember]
        private string _DownloadToken;
        public string DownloadToken
        {
            get
            {
                return _DownloadToken;
            }
            set
            {
                _DownloadToken = value;
            }
        }

        /// <summary>
        /// The field is serialized as "_ZoomHostEmail"; the property is a plain pass-through with
        /// no format check.
        /// </summary>
        [DataMember]
        private string _ZoomHostEmail;
        /// <summary>
        /// Email address for the host of the Zoom meeting or webinar.
        /// </summary>
        public string ZoomHostEmail
        {
            get
            {
                return _ZoomHostEmail;
            }
            set
            {
                _ZoomHostEmail = value;
            }
        }

        /// <summary>
        /// Stored as given; nothing here resolves it to a folder.
        /// </summary>
        [DataMember]
        private string _LtiProFolderContext;
        /// <summary>
        /// LTI Pro course identifier used to get a folder context during import.
        /// </summary>
        public string LtiProFolderContext
        {
            get
            {
                return _LtiProFolderContext;
            }
            set
            {
                _LtiProFolderContext = value;
            }
        }

        /// <summary>
        /// A nullable flag with three states: null, true or false. An unset field is null, which is
        /// distinct from false, so callers must choose how to treat it.
        /// </summary>
        [DataMember]
        private bool? _WaitingForTranscript;
        /// <summary>
        /// Returns whether the import is waiting for a transcript before uploading
        /// </summary>
        public bool? WaitingForTranscript
        {
            get
            {
                return _WaitingForTranscript;
            }
            set
            {
                _WaitingForTranscript = value;
            }
        }

        /// <summary>
        /// The same three-state bool?: a flag that is unset or missing from the payload reads null,
        /// not false.
        /// </summary>
        [DataMember]
        private bool? _EnsureImport;
        /// <summary>
        /// Returns whether the import will be subject to Import Ensurer logic
        /// </summary>
        public bool? EnsureImport
        {
            get
            {
                return _EnsureImport;
            }
            set
            {
                _EnsureImport = value;
            }
        }

        /// <summary>
        /// A memberless contract that serializes as an empty object; members added later need
        /// DataMember to be included.
        /// </summary>
        [DataContract]
        public class ZoomTaskExtendedProperties
        {
        }
    }
}
