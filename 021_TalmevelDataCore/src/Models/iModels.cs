/*
 * Defines eleven serializable data records. Each one keeps private fields that the
 * DataContractSerializer reads and writes, and a matching set of public properties that other code
 * uses to get and set those fields. The DataMember attributes sit on the private fields, so the
 * serialized member names are the field names (such as _PublicID), and the serializer fills the
 * fields without going through the property setters. Every class also carries an
 * ExtendedProperties object, which is an empty nested data contract serialized alongside the other
 * fields. Four date-time properties relabel values of unspecified kind as UTC, both on set and on
 * read, so dates that the serializer writes straight into the fields still come out marked as UTC.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Describes one media file by public id, container type, detection result, location string and
    /// a three-state HLS flag; every value is a plain stored field with no checks.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class MediaFile
    {
        /// <summary>
        /// Serialized under the name _PublicID. Renaming this field changes the wire name, so data
        /// written under the old name would no longer load into it; renaming the PublicID property
        /// has no such effect.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Guid _PublicID;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.ContainerType _ContainerType;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.DetectionResult _DetectionResult;
        /// <summary>
        /// Stored as given, so it may be null or empty; nothing here checks its format.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private string _Location;
        /// <summary>
        /// Nullable so that three states are kept apart: true, false and not set. A plain bool
        /// could not tell "not set" from false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<bool> _HLSIncompatible;

        /// <summary>
        /// The setter stores whatever is passed, including null, so code that reads
        /// ExtendedProperties cannot assume an instance exists once another caller has replaced it.
        /// </summary>
        public MediaFile.MediaFileExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public System.Guid PublicID
        {
            get { return this._PublicID; }
            set { this._PublicID = value; }
        }
        public Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.ContainerType ContainerType
        {
            get { return this._ContainerType; }
            set { this._ContainerType = value; }
        }
        public Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.DetectionResult DetectionResult
        {
            get { return this._DetectionResult; }
            set { this._DetectionResult = value; }
        }
        public string Location
        {
            get { return this._Location; }
            set { this._Location = value; }
        }
        public System.Nullable<bool> HLSIncompatible
        {
            get { return this._HLSIncompatible; }
            set { this._HLSIncompatible = value; }
        }

        /// <summary>
        /// The inline initializer gives every object made with new its own instance. The
        /// DataContractSerializer does not run field initializers when it creates an object, so
        /// after deserialization this field holds only what the payload carried, and it stays null
        /// if the payload lacks the member.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private MediaFile.MediaFileExtendedProperties extendedProperties = new MediaFile.MediaFileExtendedProperties();

        /// <summary>
        /// Has no members, so it serializes as an empty element. Any DataMember placed in it would
        /// travel inside the parent record's extendedProperties member rather than beside the
        /// parent's own fields.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public class MediaFileExtendedProperties
        {
        }
    }

    /// <summary>
    /// Holds measurements of one piece of media content. Apart from PublicID and MediaType, every
    /// field is Nullable, so a value that was never measured stays distinct from a measured zero.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class MediaFileContent
    {
        [System.Runtime.Serialization.DataMember]
        private System.Guid _PublicID;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<double> _Bitrate;
        /// <summary>
        /// The property that exposes this field is named VideoCodecFourCC, while the serialized
        /// name stays _CodecFourCC, so search for both names when renaming or tracing it. A FourCC
        /// packs four one-byte character codes into these 32 unsigned bits.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<uint> _CodecFourCC;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _DiscontinuityCount;
        /// <summary>
        /// Each tick bound is an independent nullable value. Nothing here checks that StartTick
        /// comes before EndTick, so callers that need an ordered range must check it themselves.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _EndTick;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<double> _Framerate;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<double> _IntendedFramerate;
        /// <summary>
        /// The frame counters are nullable longs, so a count of 0 means "measured and none found",
        /// while null means "not recorded".
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _InvalidFrameCount;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaType _MediaType;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _OverlappingFrameCount;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _StartTick;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _TotalFrames;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _Height;
        /// <summary>
        /// X and Y are stored as two separate nullable ints, so one can be set while the other is
        /// null. Code that divides X by Y has to handle a null or zero Y itself.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _PixelAspectRatioX;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _PixelAspectRatioY;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _Width;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _ChannelCount;
        /// <summary>
        /// The audio codec is identified by a Guid, while the video codec uses the FourCC number
        /// above, so the two codec fields cannot be compared or swapped directly.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<System.Guid> _AudioCodecID;

        public MediaFileContent.MediaFileContentExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public System.Guid PublicID
        {
            get { return this._PublicID; }
            set { this._PublicID = value; }
        }
        public System.Nullable<double> Bitrate
        {
            get { return this._Bitrate; }
            set { this._Bitrate = value; }
        }
        public System.Nullable<uint> VideoCodecFourCC
        {
            get { return this._CodecFourCC; }
            set { this._CodecFourCC = value; }
        }
        public System.Nullable<long> DiscontinuityCount
        {
            get { return this._DiscontinuityCount; }
            set { this._DiscontinuityCount = value; }
        }
        public System.Nullable<long> EndTick
        {
            get { return this._EndTick; }
            set { this._EndTick = value; }
        }
        public System.Nullable<double> Framerate
        {
            get { return this._Framerate; }
            set { this._Framerate = value; }
        }
        public System.Nullable<double> IntendedFramerate
        {
            get { return this._IntendedFramerate; }
            set { this._IntendedFramerate = value; }
        }
        public System.Nullable<long> InvalidFrameCount
        {
            get { return this._InvalidFrameCount; }
            set { this._InvalidFrameCount = value; }
        }
        public Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaType MediaType
        {
            get { return this._MediaType; }
            set { this._MediaType = value; }
        }
        public System.Nullable<long> OverlappingFrameCount
        {
            get { return this._OverlappingFrameCount; }
            set { this._OverlappingFrameCount = value; }
        }
        public System.Nullable<long> StartTick
        {
            get { return this._StartTick; }
            set { this._StartTick = value; }
        }
        public System.Nullable<long> TotalFrames
        {
            get { return this._TotalFrames; }
            set { this._TotalFrames = value; }
        }
        public System.Nullable<int> Height
        {
            get { return this._Height; }
            set { this._Height = value; }
        }
        public System.Nullable<int> PixelAspectRatioX
        {
            get { return this._PixelAspectRatioX; }
            set { this._PixelAspectRatioX = value; }
        }
        public System.Nullable<int> PixelAspectRatioY
        {
            get { return this._PixelAspectRatioY; }
            set { this._PixelAspectRatioY = value; }
        }
        public System.Nullable<int> Width
        {
            get { return this._Width; }
            set { this._Width = value; }
        }
        public System.Nullable<int> ChannelCount
        {
            get { return this._ChannelCount; }
            set { this._ChannelCount = value; }
        }
        public System.Nullable<System.Guid> AudioCodecID
        {
            get { return this._AudioCodecID; }
            set { this._AudioCodecID = value; }
        }

        /// <summary>
        /// Follows the same construction rule as MediaFile's extendedProperties: the instance
        /// exists after new, but after deserialization it holds only what was serialized.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private MediaFileContent.MediaFileContentExtendedProperties extendedProperties = new MediaFileContent.MediaFileContentExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class MediaFileContentExtendedProperties
        {
        }
    }

    /// <summary>
    /// Records one delivery and user pair, identified by two Guids, with a timestamp kept as UTC
    /// and nullable view-time and completion values.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class LatestInvocationByDeliveryAndUser
    {
        [System.Runtime.Serialization.DataMember]
        private System.Guid _DeliveryId;
        [System.Runtime.Serialization.DataMember]
        private System.Guid _UserId;
        /// <summary>
        /// The field holds the value exactly as it arrived. The TimeStamp accessors relabel its
        /// kind, but right after deserialization this field can still hold an unspecified-kind
        /// value until the getter is first read.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.DateTime _TimeStamp;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<double> _MostRecentViewTime;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<long> _CompletionHighest;
        /// <summary>
        /// The three completion fields have different widths (long, int and byte), so a value that
        /// fits one may not fit another. The byte field holds only 0 to 255.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<int> _CompletionMiddle;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<byte> _CompletionLowest;

        public LatestInvocationByDeliveryAndUser.LatestInvocationByDeliveryAndUserExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public System.Guid DeliveryId
        {
            get { return this._DeliveryId; }
            set { this._DeliveryId = value; }
        }
        public System.Guid UserId
        {
            get { return this._UserId; }
            set { this._UserId = value; }
        }
        /// <summary>
        /// Kind is relabelled, not converted. DateTime.SpecifyKind keeps the ticks, so a value of
        /// 14:30 with unspecified kind becomes 14:30 UTC and is never shifted by the machine's
        /// offset. Values already marked Utc or Local pass through untouched, so a Local value
        /// stays Local.
        /// </summary>
        public System.DateTime TimeStamp
        {
            // Reading this property writes the relabelled value back into the field, so even a
            // read has a side effect. An unset field holds DateTime.MinValue with unspecified kind
            // and comes back as MinValue with UTC kind.
            get
            {
                // Explicitly mark the date as UTC
                if (this._TimeStamp.Kind == DateTimeKind.Unspecified)
                    this._TimeStamp = DateTime.SpecifyKind(this._TimeStamp, DateTimeKind.Utc);

                return this._TimeStamp;
            }
            set
            {
                // Assigning first and testing afterwards means the check looks at the new value,
                // not the old one. Because the setter marks the value as UTC at assignment, the
                // getter's check matters only for values the serializer placed in the field
                // directly.
                this._TimeStamp = value;

                // Explicitly mark the date as UTC
                if (this._TimeStamp.Kind == DateTimeKind.Unspecified)
                    this._TimeStamp = DateTime.SpecifyKind(this._TimeStamp, DateTimeKind.Utc);
            }
        }
        public System.Nullable<double> MostRecentViewTime
        {
            get { return this._MostRecentViewTime; }
            set { this._MostRecentViewTime = value; }
        }
        public System.Nullable<long> CompletionHighest
        {
            get { return this._CompletionHighest; }
            set { this._CompletionHighest = value; }
        }
        public System.Nullable<int> CompletionMiddle
        {
            get { return this._CompletionMiddle; }
            set { this._CompletionMiddle = value; }
        }
        public System.Nullable<byte> CompletionLowest
        {
            get { return this._CompletionLowest; }
            set { this._CompletionLowest = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private LatestInvocationByDeliveryAndUser.LatestInvocationByDeliveryAndUserExtendedProperties extendedProperties = new LatestInvocationByDeliveryAndUser.LatestInvocationByDeliveryAndUserExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class LatestInvocationByDeliveryAndUserExtendedProperties
        {
        }
    }

    /// <summary>
    /// Holds a media-file type plus two parallel groups of five integer settings, primary and
    /// secondary. The ints are not nullable and default to 0, so an absent setting cannot be told
    /// apart from a stored zero.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class RemoteRecorderMediaSetting
    {
        /// <summary>
        /// The field is _publicID and the property is PublicId, with different casing; the
        /// serialized name follows the field.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Guid _publicID;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Shared.MediaFileType _mediaFileType;
        [System.Runtime.Serialization.DataMember]
        private int _primaryVideoBitrate;
        [System.Runtime.Serialization.DataMember]
        private int _primaryAudioBitrate;
        [System.Runtime.Serialization.DataMember]
        private int _primaryFramerate;
        [System.Runtime.Serialization.DataMember]
        private int _primaryPixelCount;
        [System.Runtime.Serialization.DataMember]
        private int _primaryMBRCount;
        /// <summary>
        /// The secondary group has the same five fields with the same types as the primary group,
        /// so code that copies or compares settings needs to handle both groups the same way to
        /// keep them in step.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private int _secondaryVideoBitrate;
        [System.Runtime.Serialization.DataMember]
        private int _secondaryAudioBitrate;
        [System.Runtime.Serialization.DataMember]
        private int _secondaryFramerate;
        [System.Runtime.Serialization.DataMember]
        private int _secondaryPixelCount;
        [System.Runtime.Serialization.DataMember]
        private int _secondaryMBRCount;

        public RemoteRecorderMediaSetting.RemoteRecorderMediaSettingExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        public System.Guid PublicId
        {
            get { return this._publicID; }
            set { this._publicID = value; }
        }
        public Talmevel.Shared.MediaFileType MediaFileType
        {
            get { return this._mediaFileType; }
            set { this._mediaFileType = value; }
        }
        public int PrimaryVideoBitrate
        {
            get { return this._primaryVideoBitrate; }
            set { this._primaryVideoBitrate = value; }
        }
        public int PrimaryAudioBitrate
        {
            get { return this._primaryAudioBitrate; }
            set { this._primaryAudioBitrate = value; }
        }
        public int PrimaryFramerate
        {
            get { return this._primaryFramerate; }
            set { this._primaryFramerate = value; }
        }
        public int PrimaryPixelCount
        {
            get { return this._primaryPixelCount; }
            set { this._primaryPixelCount = value; }
        }
        public int PrimaryMBRCount
        {
            get { return this._primaryMBRCount; }
            set { this._primaryMBRCount = value; }
        }
        public int SecondaryVideoBitrate
        {
            get { return this._secondaryVideoBitrate; }
            set { this._secondaryVideoBitrate = value; }
        }
        public int SecondaryAudioBitrate
        {
            get { return this._secondaryAudioBitrate; }
            set { this._secondaryAudioBitrate = value; }
        }
        public int SecondaryFramerate
        {
            get { return this._secondaryFramerate; }
            set { this._secondaryFramerate = value; }
        }
        public int SecondaryPixelCount
        {
            get { return this._secondaryPixelCount; }
            set { this._secondaryPixelCount = value; }
        }
        public int SecondaryMBRCount
        {
            get { return this._secondaryMBRCount; }
            set { this._secondaryMBRCount = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private RemoteRecorderMediaSetting.RemoteRecorderMediaSettingExtendedProperties extendedProperties = new RemoteRecorderMediaSetting.RemoteRecorderMediaSettingExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class RemoteRecorderMediaSettingExtendedProperties
        {
        }
    }

    /// <summary>
    /// Keeps its whole content as one XML element, which the DataContractSerializer writes as raw
    /// XML inside this contract; the class itself does not read or validate the element's
    /// structure.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class PasswordHistory
    {
        [System.Runtime.Serialization.DataMember]
        private System.Xml.Linq.XElement _Passwords;

        public PasswordHistory.PasswordHistoryExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        /// <summary>
        /// The getter returns the stored XElement itself, not a copy, so edits a caller makes to it
        /// change this record without going through the setter. Assign new XElement(existing) when
        /// an independent value is needed.
        /// </summary>
        public System.Xml.Linq.XElement Passwords
        {
            get { return this._Passwords; }
            set { this._Passwords = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private PasswordHistory.PasswordHistoryExtendedProperties extendedProperties = new PasswordHistory.PasswordHistoryExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class PasswordHistoryExtendedProperties
        {
        }
    }

    /// <summary>
    /// Row shape with an int delivery id, a status and an editable flag. This DeliveryId is an int,
    /// unlike the Guid DeliveryId in LatestInvocationByDeliveryAndUser, so the two values cannot be
    /// assigned to each other directly.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class View_Delivery_StartedRecordings_Status
    {
        [System.Runtime.Serialization.DataMember]
        private int _DeliveryId;
        [System.Runtime.Serialization.DataMember]
        private SessionStatus _Status;
        /// <summary>
        /// A plain bool defaults to false, so a record built with new and never assigned reads as
        /// not editable.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private bool _SessionIsEditable;

        public View_Delivery_StartedRecordings_Status.View_Delivery_StartedRecordings_StatusExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        public int DeliveryId
        {
            get { return this._DeliveryId; }
            set { this._DeliveryId = value; }
        }
        public SessionStatus Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
        public bool SessionIsEditable
        {
            get { return this._SessionIsEditable; }
            set { this._SessionIsEditable = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private View_Delivery_StartedRecordings_Status.View_Delivery_StartedRecordings_StatusExtendedProperties extendedProperties = new View_Delivery_StartedRecordings_Status.View_Delivery_StartedRecordings_StatusExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class View_Delivery_StartedRecordings_StatusExtendedProperties
        {
        }
    }

    /// <summary>
    /// Pairs a session id with a scheduled recording id. Both are plain ints that read 0 when never
    /// assigned.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class View_Session_Schedule
    {
        [System.Runtime.Serialization.DataMember]
        private int _SessionId;
        [System.Runtime.Serialization.DataMember]
        private int _ScheduledRecordingId;

        public View_Session_Schedule.View_Session_ScheduleExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
        public int SessionId
        {
            get { return this._SessionId; }
            set { this._SessionId = value; }
        }
        public int ScheduledRecordingId
        {
            get { return this._ScheduledRecordingId; }
            set { this._ScheduledRecordingId = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private View_Session_Schedule.View_Session_ScheduleExtendedProperties extendedProperties = new View_Session_Schedule.View_Session_ScheduleExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class View_Session_ScheduleExtendedProperties
        {
        }
    }
    /// <summary>
    /// Describes one log file by public id, name, log type, machine name and processing result,
    /// plus an optional processing start time that is kept as UTC.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class LogFile
    {
        [System.Runtime.Serialization.DataMember]
        private System.Guid _publicID;
        [System.Runtime.Serialization.DataMember]
        private string _name;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Data.LogType _logType;
        [System.Runtime.Serialization.DataMember]
        private string _machineName;
        [System.Runtime.Serialization.DataMember]
        private Talmevel.Data.LogProcessResult _processResult;
        /// <summary>
        /// Null passes through both accessors untouched; only a present value of unspecified kind
        /// is relabelled as UTC.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<System.DateTime> _processStarted;

        public LogFile.LogFileExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public System.Guid PublicId
        {
            get { return this._publicID; }
            set { this._publicID = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public Talmevel.Data.LogType LogType
        {
            get { return this._logType; }
            set { this._logType = value; }
        }
        public string MachineName
        {
            get { return this._machineName; }
            set { this._machineName = value; }
        }
        public Talmevel.Data.LogProcessResult ProcessResult
        {
            get { return this._processResult; }
            set { this._processResult = value; }
        }
        /// <summary>
        /// Applies the same UTC relabelling as TimeStamp, guarded by HasValue so that a null is
        /// returned as null.
        /// </summary>
        public System.Nullable<System.DateTime> ProcessStarted
        {
            get {
                // Explicitly mark the date as UTC
                if (this._processStarted.HasValue)
                {
                    // .Value is read only after HasValue is true; reading it on a null Nullable
                    // would throw InvalidOperationException.
                    if (this._processStarted.Value.Kind == DateTimeKind.Unspecified)
                        this._processStarted = DateTime.SpecifyKind(this._processStarted.Value, DateTimeKind.Utc);
                }

                return this._processStarted; 
            }
            set 
            { 
                // Assigning before testing means the test examines the new value; a null
                // assignment skips the block and stores null.
                this._processStarted = value;

                // Explicitly mark the date as UTC
                if (this._processStarted.HasValue)
                {
                    if (this._processStarted.Value.Kind == DateTimeKind.Unspecified)
                        this._processStarted = DateTime.SpecifyKind(this._processStarted.Value, DateTimeKind.Utc);
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        private LogFile.LogFileExtendedProperties extendedProperties = new LogFile.LogFileExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class LogFileExtendedProperties
        {
        }
    }
    /// <summary>
    /// Stores a named XML value under an object Guid. Name and Value are plain stored fields with
    /// no lookup or uniqueness check in this class.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class KeyStore
    {
        [System.Runtime.Serialization.DataMember]
        private System.Guid _ObjectGuid;
        [System.Runtime.Serialization.DataMember]
        private string _Name;
        [System.Runtime.Serialization.DataMember]
        private System.Xml.Linq.XElement _Value;

        public KeyStore.KeyStoreExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public System.Guid ObjectGuid
        {
            get { return this._ObjectGuid; }
            set { this._ObjectGuid = value; }
        }
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }
        /// <summary>
        /// Like PasswordHistory.Passwords, the getter hands out the stored XElement itself, so
        /// changes made through it land in this record.
        /// </summary>
        public System.Xml.Linq.XElement Value
        {
            get { return this._Value; }
            set { this._Value = value; }
        }

        [System.Runtime.Serialization.DataMember]
        private KeyStore.KeyStoreExtendedProperties extendedProperties = new KeyStore.KeyStoreExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class KeyStoreExtendedProperties
        {
        }
    }

    /// <summary>
    /// Tracks one service type with two optional times, the last check-in and the last failure
    /// email. Both are relabelled as UTC the same way as LogFile.ProcessStarted.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TaskServiceCheckIn
    {
        [System.Runtime.Serialization.DataMember]
        private TaskServiceType _ServiceType;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<System.DateTime> _LastCheckIn;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<System.DateTime> _LastFailureEmail;

        public TaskServiceCheckIn.TaskServiceCheckInExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public TaskServiceType ServiceType
        {
            get { return this._ServiceType; }
            set { this._ServiceType = value; }
        }
        /// <summary>
        /// Example: a value of 08:00 with unspecified kind is stored and returned as 08:00 UTC. A
        /// null stays null, and a value already marked Utc is returned unchanged.
        /// </summary>
        public System.Nullable<System.DateTime> LastCheckIn
        {
            get
            {
                // Explicitly mark the date as UTC
                if (this._LastCheckIn.HasValue)
                {
                    if (this._LastCheckIn.Value.Kind == DateTimeKind.Unspecified)
                        this._LastCheckIn = DateTime.SpecifyKind(this._LastCheckIn.Value, DateTimeKind.Utc);
                }

                return this._LastCheckIn;
            }
            set
            {
                // The test runs after the assignment so it inspects the incoming value; checking
                // before it would relabel the previous value and then overwrite it.
                this._LastCheckIn = value;

                // Explicitly mark the date as UTC
                if (this._LastCheckIn.HasValue)
                {
                    if (this._LastCheckIn.Value.Kind == DateTimeKind.Unspecified)
                        this._LastCheckIn = DateTime.SpecifyKind(this._LastCheckIn.Value, DateTimeKind.Utc);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as LastCheckIn. The two times are relabelled independently, so
        /// setting one never changes the other.
        /// </summary>
        public System.Nullable<System.DateTime> LastFailureEmail
        {
            get
            {
                // Explicitly mark the date as UTC
                if (this._LastFailureEmail.HasValue)
                {
                    if (this._LastFailureEmail.Value.Kind == DateTimeKind.Unspecified)
                        this._LastFailureEmail = DateTime.SpecifyKind(this._LastFailureEmail.Value, DateTimeKind.Utc);
                }

                return this._LastFailureEmail;
            }
            set
            {
                this._LastFailureEmail = value;

                // Explicitly mark the date as UTC
                if (this._LastFailureEmail.HasValue)
                {
                    if (this._LastFailureEmail.Value.Kind == DateTimeKind.Unspecified)
                        this._LastFailureEmail = DateTime.SpecifyKind(this._LastFailureEmail.Value, DateTimeKind.Utc);
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        private TaskServiceCheckIn.TaskServiceCheckInExtendedProperties extendedProperties = new TaskServiceCheckIn.TaskServiceCheckInExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class TaskServiceCheckInExtendedProperties
        {
        }
    }

    /// <summary>
    /// Holds one machine license record: license type and status, several second counts in decimal,
    /// machine and user strings, an affiliation id, and two opaque strings named Checksum and
    /// Serialization.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class LicenseInfo
    {
        [System.Runtime.Serialization.DataMember]
        private MachineLicenseType _Type;
        [System.Runtime.Serialization.DataMember]
        private MachineLicenseStatus _Status;
        /// <summary>
        /// The nullable decimals keep "not recorded" apart from zero. _loginSeconds below is a
        /// plain decimal, so a missing login value reads as 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<decimal> _licensingSeconds;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<decimal> _deactivationSeconds;
        /// <summary>
        /// A plain int that defaults to 0; nothing here prevents it from being set negative.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private int _numberOfDeactivations;
        [System.Runtime.Serialization.DataMember]
        private string _machineIP;
        [System.Runtime.Serialization.DataMember]
        private string _machineId;
        [System.Runtime.Serialization.DataMember]
        private string _name;
        [System.Runtime.Serialization.DataMember]
        private string _user;
        [System.Runtime.Serialization.DataMember]
        private decimal _loginSeconds;
        [System.Runtime.Serialization.DataMember]
        private System.Nullable<decimal> _machineCheckinSeconds;
        [System.Runtime.Serialization.DataMember]
        private int _AffiliationId;
        /// <summary>
        /// Checksum and Serialization are only stored here. Nothing in this class computes one from
        /// the other or compares them, so any agreement between the two values depends entirely on
        /// the code that sets them.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private string _Checksum;
        [System.Runtime.Serialization.DataMember]
        private string _Serialization;

        public LicenseInfo.LicenseInfoExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        public MachineLicenseType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }
        public MachineLicenseStatus Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
        public System.Nullable<decimal> LicensingSeconds
        {
            get { return this._licensingSeconds; }
            set { this._licensingSeconds = value; }
        }
        public System.Nullable<decimal> DeactivationSeconds
        {
            get { return this._deactivationSeconds; }
            set { this._deactivationSeconds = value; }
        }
        public int NumberOfDeactivations
        {
            get { return this._numberOfDeactivations; }
            set { this._numberOfDeactivations = value; }
        }
        public string MachineIP
        {
            get { return this._machineIP; }
            set { this._machineIP = value; }
        }
        public string MachineId
        {
            get { return this._machineId; }
            set { this._machineId = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public string User
        {
            get { return this._user; }
            set { this._user = value; }
        }
        public decimal LoginSeconds
        {
            get { return this._loginSeconds; }
            set { this._loginSeconds = value; }
        }
        public System.Nullable<decimal> MachineCheckinSeconds
        {
            get { return this._machineCheckinSeconds; }
            set { this._machineCheckinSeconds = value; }
        }
        public int AffiliationId
        {
            get { return this._AffiliationId; }
            set { this._AffiliationId = value; }
        }
        public string Checksum
        {
            get { return this._Checksum; }
            set { this._Checksum = value; }
        }
        public string Serialization
        {
            get { return this._Serialization; }
            set { this._Serialization = value; }
        }

        /// <summary>
        /// As in the other records, this instance exists after new. After deserialization it holds
        /// only what the payload carried, and it stays null if the member was missing.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private LicenseInfo.LicenseInfoExtendedProperties extendedProperties = new LicenseInfo.LicenseInfoExtendedProperties();

        [System.Runtime.Serialization.DataContract]
        public class LicenseInfoExtendedProperties
        {
        }
    }
}
