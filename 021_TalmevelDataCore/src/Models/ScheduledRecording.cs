/*
 * Carries one scheduled recording as a data contract. Its fields are start and end times stored as
 * doubles, two suppression flags, three nullable DateTimeOffset markers and an optional device
 * configuration id. All of them are serialized through private DataMember fields behind
 * pass-through properties. A nested extended-properties object adds recorder, delivery and user
 * ids, access flags and display names, and its properties carry DataMember so each one serializes
 * with the recording. A Flags enum lets callers ask for extra public API fields to be filled in.
 */
namespace Talmevel.Data.Core.Models
{
    using Talmevel.Shared;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    [DataContract]
    public class ScheduledRecording
    {
        #region Members

        /// <summary>
        /// Initialized inline for instances made with new; a deserialized instance takes this field
        /// from the data instead.
        /// </summary>
        [DataMember]
        private ScheduledRecordingExtendedProperties extendedProperties = new ScheduledRecordingExtendedProperties();

        #endregion

        #region Extended Properties

        public ScheduledRecordingExtendedProperties ExtendedProperties
        {
            [DebuggerStepThrough()]
            get { return this.extendedProperties; }
            [DebuggerStepThrough()]
            set { this.extendedProperties = value; }
        }

        #endregion

        #region Standard Properties
        [DataMember]
        private double _startTime;
        
        /// <summary>
        /// Stored and returned unchanged, with no conversion and no check against endTime.
        /// </summary>
        public double startTime
        {
            [DebuggerStepThrough()]
            get { return _startTime; }
            [DebuggerStepThrough()]
            set { _startTime = value; }
        }

        [DataMember]
        private double _endTime;
        
        public double endTime
        {
            [DebuggerStepThrough()]
            get { return _endTime; }
            [DebuggerStepThrough()]
            set { _endTime = value; }
        }

        [DataMember]
        private Guid _publicID;
        
        public Guid PublicID
        {
            [DebuggerStepThrough()]
            get { return _publicID; }
            [DebuggerStepThrough()]
            set { _publicID = value; }
        }

        [DataMember]
        private bool _suppressPrimary;
        
        public bool suppressPrimary
        {
            [DebuggerStepThrough()]
            get { return _suppressPrimary; }
            [DebuggerStepThrough()]
            set { _suppressPrimary = value; }
        }

        [DataMember]
        private bool _suppressSecondary;
        
        public bool suppressSecondary
        {
            [DebuggerStepThrough()]
            get { return _suppressSecondary; }
            [DebuggerStepThrough()]
            set { _suppressSecondary = value; }
        }

        [DataMember]
        private DateTimeOffset? _RecordingPastDue;
        
        /// <summary>
        /// DateTimeOffset carries its own offset, so unlike the DateTime properties in these models
        /// there is no Kind to normalize. Null is stored and returned as it is.
        /// </summary>
        public DateTimeOffset? RecordingPastDue
        {
            [DebuggerStepThrough()]
            get { return _RecordingPastDue; }
            [DebuggerStepThrough()]
            set { _RecordingPastDue = value; }
        }

        [DataMember]
        private DateTimeOffset? _RecordingAtRisk;
        
        public DateTimeOffset? RecordingAtRisk
        {
            [DebuggerStepThrough()]
            get { return _RecordingAtRisk; }
            [DebuggerStepThrough()]
            set { _RecordingAtRisk = value; }
        }

        [DataMember]
        private DateTimeOffset? _RecordingMissingTemplateDevice;
        
        public DateTimeOffset? RecordingMissingTemplateDevice
        {
            [DebuggerStepThrough()]
            get { return _RecordingMissingTemplateDevice; }
            [DebuggerStepThrough()]
            set { _RecordingMissingTemplateDevice = value; }
        }

        [DataMember]
        private int? _DeviceConfigurationId;
        
        public int? DeviceConfigurationId
        {
            [DebuggerStepThrough()]
            get { return _DeviceConfigurationId; }
            [DebuggerStepThrough()]
            set { _DeviceConfigurationId = value; }
        }
        #endregion

        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
            Justification = "Instantiated by fuse_core at runtime.")]
        public class ScheduledRecordingExtendedProperties
        {
            /// <summary>
            /// DataMember sits on the properties here, so the serializer uses the property names as
            /// member names and calls their auto-implemented setters during deserialization.
            /// </summary>
            [DataMember]
            public Guid RemoteRecorderId { get; set; }

            /// <summary>
            /// Session public ID (or similarly-named id depending on language)
            /// </summary>
            [DataMember]
            public Guid DeliveryId { get; set; }

            /// <summary>
            /// User public ID (or similarly-named id depending on language)
            /// </summary>
            [DataMember]
            public Guid? UserId { get; set; }

            /// <summary>
            /// A plain bool, so a member absent from the serialized data leaves it false.
            /// </summary>
            [DataMember]
            public bool UserHasSessionWriteAccess { get; set; }

            [DataMember]
            public bool UserHasViewScheduleDetailsAccess { get; set; }

            [DataMember]
            public string SessionName { get; set; }

            [DataMember]
            public string RemoteRecorderDescription { get; set; }
        }

        /// <summary>
        /// Because of Flags, values combine with bitwise OR and are tested with HasFlag or a mask.
        /// None is 0, so (options &amp; PublicApiProperties) != 0 tests the only real option. Any
        /// new option needs the next power of two, such as 2, so its bit does not overlap.
        /// </summary>
        [Flags]
        public enum IncludeOptions
        {
            /// <summary>
            /// No extra options
            /// </summary>
            None = 0,

            /// <summary>
            /// Add fields needed for the public API in model to be populated when cached DataModel to DM conversions
            /// are performed.
            /// </summary>
            PublicApiProperties = 1,
        }
    }
}
