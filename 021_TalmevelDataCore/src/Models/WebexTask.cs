/*
 * Holds one Webex recording import task as a data contract: an external-provider Guid, recording
 * and meeting identifiers, a required recording start time, four nullable timestamps and the
 * host's email. Private DataMember fields carry the serialized state, and the properties only wrap
 * them. Each timestamp property turns an Unspecified DateTime into Utc when it is set and again
 * when it is read. Values placed in a field by a serializer are therefore normalized on first
 * access. An empty nested contract fills the extended-properties slot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Talmevel.Data.Core.Models.WebexTask.ExtendedProperties", Justification = "Yes this class does only have one property at the moment, but we plan on adding more.")]
    [DataContract]
    public class WebexTask
    {
        /// <summary>
        /// Serialized under the field name "extendedProperties" because no Name is given. A
        /// constructor-skipping serializer also skips this initializer, leaving whatever the
        /// payload supplied.
        /// </summary>
        [DataMember]
        private WebexTaskExtendedProperties extendedProperties = new WebexTaskExtendedProperties();
        public WebexTaskExtendedProperties ExtendedProperties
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
        /// Reads back as Guid.Empty when never assigned.
        /// </summary>
        [DataMember]
        private Guid _ExternalProviderPublicId;
        public Guid ExternalProviderPublicId
        {
            get
            {
                return _ExternalProviderPublicId;
            }
            set
            {
                _ExternalProviderPublicId = value;
            }
        }

        /// <summary>
        /// The identifiers are opaque strings; nothing here validates RecordingId or links it to
        /// MeetingId.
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

        /// <summary>
        /// This field is not nullable, so an unset value is default(DateTime), which is
        /// DateTime.MinValue with Kind Unspecified. The getter then returns MinValue tagged Utc
        /// rather than signalling that no value is present.
        /// </summary>
        [DataMember]
        private DateTime _RecordingStartTime;
        public DateTime RecordingStartTime
        {
            get
            {
                // JS dates are UTC. This conversion prevents serialization issues.
                if (_RecordingStartTime.Kind == DateTimeKind.Unspecified)
                {
                    // The getter stores the relabeled value back into the field, so the first read
                    // after deserialization changes the object. SpecifyKind keeps the ticks: 09:00
                    // Unspecified becomes 09:00 Utc.
                    _RecordingStartTime = DateTime.SpecifyKind(_RecordingStartTime, DateTimeKind.Utc);
                }
                return _RecordingStartTime;
            }
            set
            {
                // The value is assigned first, then normalized; a Local input keeps its kind and
                // is not converted to Utc.
                _RecordingStartTime = value;

                // JS dates are UTC. This conversion prevents serialization issues.
                if (_RecordingStartTime.Kind == DateTimeKind.Unspecified)
                {
                    _RecordingStartTime = DateTime.SpecifyKind(_RecordingStartTime, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private DateTime? _RecordingAvailableTime;
        public DateTime? RecordingAvailableTime
        {
            get
            {
                // Null skips all Kind handling and is returned as null, so a missing value stays
                // visible here, unlike with the start time above.
                if (_RecordingAvailableTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingAvailableTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingAvailableTime = DateTime.SpecifyKind(_RecordingAvailableTime.Value, DateTimeKind.Utc);
                    }
                }
                return _RecordingAvailableTime;
            }
            set
            {
                // The setter stores null as given; only a present Unspecified value is rewritten.
                _RecordingAvailableTime = value;

                if (_RecordingAvailableTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_RecordingAvailableTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _RecordingAvailableTime = DateTime.SpecifyKind(_RecordingAvailableTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private DateTime? _MetadataAvailableTime;
        public DateTime? MetadataAvailableTime
        {
            get
            {
                // This read-time relabeling is needed because deserialized fields never pass
                // through the setter below.
                if (_MetadataAvailableTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_MetadataAvailableTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _MetadataAvailableTime = DateTime.SpecifyKind(_MetadataAvailableTime.Value, DateTimeKind.Utc);
                    }
                }
                return _MetadataAvailableTime;
            }
            set
            {
                _MetadataAvailableTime = value;

                if (_MetadataAvailableTime != null)
                {
                    // JS dates are UTC. This conversion prevents serialization issues.
                    if (_MetadataAvailableTime.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _MetadataAvailableTime = DateTime.SpecifyKind(_MetadataAvailableTime.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing here enforces an order among the timestamps, so a processing time later than the
        /// upload time is accepted.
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
                // Because the setter relabels, an Unspecified value round-trips with equal ticks
                // but Kind Utc.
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
        /// A plain string with no format check.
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

        /// <summary>
        /// A memberless contract; it serializes as an empty object, and any new members must carry
        /// DataMember to be included.
        /// </summary>
        [DataContract]
        public class WebexTaskExtendedProperties
        {
        }
    }
}
