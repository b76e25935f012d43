/*
 * Describes one saved capture setup for a remote recorder: a name and public id, optional primary
 * video and audio device ids, four capture switches and created and updated timestamps. Each
 * member is a serialized private field behind a pass-through property. The two dates are the
 * exception, because their accessors label unspecified values as UTC.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeviceConfiguration
    {
        /// <summary>
        /// With no Order on the DataMember attributes, the serializer writes members alphabetically
        /// rather than in declaration order, so adding a field can change where it appears in the
        /// payload.
        /// </summary>
        [DataMember]
        private int _RemoteRecorderId;
        [DataMember]
        private string _Name;
        [DataMember]
        private Guid _PublicId;
        /// <summary>
        /// Null on either primary device id means none was chosen; zero is a separate value that
        /// the type does not reject.
        /// </summary>
        [DataMember]
        private int? _PrimaryVideoDeviceId;
        [DataMember]
        private int? _PrimaryAudioDeviceId;
        [DataMember]
        private bool _CaptureSlides;
        [DataMember]
        private bool _CaptureScreen;
        [DataMember]
        private bool _CaptureSystemAudio;
        [DataMember]
        private bool _HighlightCursor;
        /// <summary>
        /// A non-nullable DateTime left unset is DateTime.MinValue with Kind Unspecified, so its
        /// first read comes back marked Utc.
        /// </summary>
        [DataMember]
        private DateTime _CreatedDate;
        [DataMember]
        private DateTime? _UpdatedDate;

        /// <summary>
        /// DataContractSerializer does not run field initializers when it builds the object. After
        /// deserialization this field holds whatever the payload carried, which may be null, and
        /// the setter also accepts null.
        /// </summary>
        [DataMember]
        DeviceConfigurationExtendedProperties extendedProperties = new DeviceConfigurationExtendedProperties();

        public DeviceConfigurationExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int RemoteRecorderId 
        {
            get
            {
                return _RemoteRecorderId;
            }
            set
            {
                _RemoteRecorderId = value;
            }
        }
        public string Name 
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public Guid PublicId 
        {
            get
            {
                return _PublicId;
            }
            set
            {
                _PublicId = value;
            }
        }
        public int? PrimaryVideoDeviceId 
        {
            get
            {
                return _PrimaryVideoDeviceId;
            }
            set
            {
                _PrimaryVideoDeviceId = value;
            }
        }
        public int? PrimaryAudioDeviceId 
        {
            get
            {
                return _PrimaryAudioDeviceId;
            }
            set
            {
                _PrimaryAudioDeviceId = value;
            }
        }
        public bool CaptureSlides 
        {
            get
            {
                return _CaptureSlides;
            }
            set
            {
                _CaptureSlides = value;
            }
        }
        public bool CaptureScreen 
        {
            get
            {
                return _CaptureScreen;
            }
            set
            {
                _CaptureScreen = value;
            }
        }
        public bool CaptureSystemAudio 
        {
            get
            {
                return _CaptureSystemAudio;
            }
            set
            {
                _CaptureSystemAudio = value;
            }
        }
        public bool HighlightCursor 
        {
            get
            {
                return _HighlightCursor;
            }
            set
            {
                _HighlightCursor = value;
            }
        }
        public DateTime CreatedDate 
        {
            get
            {
                // Deserialization writes _CreatedDate without running the setter, so the getter
                // applies the UTC label and saves it in the field. For example, 14:30 Unspecified
                // is returned as 14:30 Utc, with the clock time untouched.
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
                return _CreatedDate;
            }
            set
            {
                _CreatedDate = value;
                // The setter labels the value right after storing it, so a value assigned in code
                // is already Utc before any read; Local values keep their kind.
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
            }
        }
        public DateTime? UpdatedDate 
        {
            get
            {
                // This is the same lazy labelling for the nullable date. HasValue is checked first
                // because reading Value on null would throw.
                if (_UpdatedDate.HasValue && _UpdatedDate.Value.Kind == DateTimeKind.Unspecified)
                    _UpdatedDate = DateTime.SpecifyKind(_UpdatedDate.Value, DateTimeKind.Utc);
                return _UpdatedDate;
            }
            set
            {
                _UpdatedDate = value;
                if (_UpdatedDate.HasValue && _UpdatedDate.Value.Kind == DateTimeKind.Unspecified)
                    _UpdatedDate = DateTime.SpecifyKind(_UpdatedDate.Value, DateTimeKind.Utc);
            }
        }


        [DataContract]
        public class DeviceConfigurationExtendedProperties
        {
        }
    }
}
