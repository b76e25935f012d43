/*
 * Records one Zoom recording's import history as a data contract: the integer provider id, owner
 * and participant text, recording and meeting identifiers, an integer duration, a required start
 * time and seven nullable timestamps. It shares ZoomTask's identifier and most timestamp fields,
 * drops the token, host email and flags, and adds owner, participants, duration and
 * AvailableInTalmevelTime. Nothing here copies values between the two types. Private DataMember
 * fields carry the serialized state, and each DateTime property relabels Unspecified values as Utc
 * on set and on read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Silences CA1716 for ExtendedProperties during code analysis only.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Talmevel.Data.Core.Models.ZoomTaskHistory.ExtendedProperties", Justification="Yes this class does only have one property at the moment, but we plan on adding more.")]
    [DataContract]
    public class ZoomTaskHistory
    {
        /// <summary>
        /// Serialized under the name "extendedProperties". A constructor-skipping serializer does
        /// not run this initializer, so the field keeps whatever the payload held, null included.
        /// </summary>
        [DataMember]
        private ZoomTaskHistoryExtendedProperties extendedProperties = new ZoomTaskHistoryExtendedProperties();
        public ZoomTaskHistoryExtendedProperties ExtendedProperties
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
        /// Reads 0 when unset. Its type matches ZoomTask's field of the same name, so values can be
        /// carried across without conversion.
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
        /// Free text; no structure or validation is applied.
        /// </summary>
        [DataMember]
        private string _Owner;
        public string Owner
        {
            get
            {
                return _Owner;
            }
            set
            {
                _Owner = value;
            }
        }

        /// <summary>
        /// A single string rather than a collection, so any list format inside it is up to the code
        /// that writes and reads it.
        /// </summary>
        [DataMember]
        private string _Participants;
        public string Participants
        {
            get
            {
                return _Participants;
            }
            set
            {
                _Participants = value;
            }
        }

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

        /// <summary>
        /// A plain int with no unit or range enforced; negatives are accepted, and an unset value
        /// reads 0.
        /// </summary>
        [DataMember]
        private int _Duration;
        public int Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                _Duration = value;
            }
        }

        [DataMember]
        private DateTime _RecordingStartTime;
        /// <summary>
        /// Non-nullable: an unset start time is default(DateTime) with Kind Unspecified, so it
        /// reads back as DateTime.MinValue tagged Utc rather than as absent.
        /// </summary>
        public DateTime RecordingStartTime
        {
            get
            {
                // JS dates are UTC. This conversion prevents serialization issues.
                if (_RecordingStartTime.Kind == DateTimeKind.Unspecified)
                {
                    // Writes the relabeled value back, so the first read after deserialization
                    // mutates the field. The ticks are kept; for example, 07:45 Unspecified
                    // becomes 07:45 Utc.
                    _RecordingStartTime = DateTime.SpecifyKind(_RecordingStartTime, DateTimeKind.Utc);
                }

                return _RecordingStartTime;
            }
            set
            {
                // Stored first and relabeled after; Local and Utc inputs keep their kind and clock
                // time.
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
                // A null field skips the Kind check and is returned as null.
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
                // The check after assignment normalizes values set in code; the getter's check
                // covers values deserialized into the field.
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
        /// No ordering is enforced across the timestamps; each setter looks only at its own field.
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
                // DateTime equality compares ticks only, so after relabeling the stored value
                // still equals the Unspecified value passed in, although its Kind now reads Utc.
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
        /// Nullable: a null value passes through both accessors unchanged, and only a present value
        /// has its Kind examined.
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

        /// <summary>
        /// The one timestamp with no counterpart in ZoomTask; it follows the same nullable,
        /// Unspecified-to-Utc pattern as the others.
        /// </summary>
        [DataMember]
        private DateTime? _AvailableInTalmevelTime;
        public DateTime? AvailableInTalmevelTime
        {
            get
            {
                if (_AvailableInTalmevelTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_AvailableInTalmevelTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        // Relabel only: 12:00 Unspecified is returned as 12:00 Utc and is not
                        // converted through the local offset.
                        _AvailableInTalmevelTime = DateTime.SpecifyKind(_AvailableInTalmevelTime.Value, DateTimeKind.Utc);
                    }
                }
                return _AvailableInTalmevelTime;
            }
            set
            {
                _AvailableInTalmevelTime = value;

                if (_AvailableInTalmevelTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_AvailableInTalmevelTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _AvailableInTalmevelTime = DateTime.SpecifyKind(_AvailableInTalmevelTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        /// <summary>
        /// Setting null clears the deletion time, and both accessors leave null untouched.
        /// </summary>
        [DataMember]
        private DateTime? _RecordingDeletedTime;
        public DateTime? RecordingDeletedTime
        {
            get
            {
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
        /// A memberless contract serialized as an empty object; new members need DataMember to be
        /// included.
        /// </summary>
        [DataContract]
        public class ZoomTaskHistoryExtendedProperties
        {
        }
    }
}
