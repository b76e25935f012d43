/*
 * Describes one capture device found on a remote recorder: its device id and name strings, media
 * type, connection state, video dimensions and created and updated times. Fields are serialized
 * directly and exposed through pass-through properties. The two timestamps relabel unspecified
 * values as UTC on read and write.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Data;
    using Talmevel.Media;

    [DataContract]
    public class RecordableDevice
    {
        [DataMember]
        private int _RemoteRecorderId;
        [DataMember]
        private bool _IsConnected;
        /// <summary>
        /// _DeviceId is a string, unlike the int keys beside it, and is stored without trimming or
        /// case folding, so values that differ only in case stay distinct.
        /// </summary>
        [DataMember]
        private string _DeviceId;
        [DataMember]
        private string _DeviceName;
        [DataMember]
        private DeviceMediaType _MediaType;
        /// <summary>
        /// Width and height are plain ints with no range check; zero or negative values are kept as
        /// given.
        /// </summary>
        [DataMember]
        private int _VideoWidth;
        [DataMember]
        private int _VideoHeight;
        [DataMember]
        private DateTime _CreatedDate;
        [DataMember]
        private DateTime? _UpdatedDate;

        [DataMember]
        RecordableDeviceExtendedProperties extendedProperties = new RecordableDeviceExtendedProperties();

        public RecordableDeviceExtendedProperties ExtendedProperties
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
        public bool IsConnected 
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                _IsConnected = value;
            }
        }
        public string DeviceId 
        {
            get
            {
                return _DeviceId;
            }
            set
            {
                _DeviceId = value;
            }
        }
        public string DeviceName 
        {
            get
            {
                return _DeviceName;
            }
            set
            {
                _DeviceName = value;
            }
        }
        public DeviceMediaType MediaType 
        {
            get
            {
                return _MediaType;
            }
            set
            {
                _MediaType = value;
            }
        }
        public int VideoWidth 
        {
            get
            {
                return _VideoWidth;
            }
            set
            {
                _VideoWidth = value;
            }
        }
        public int VideoHeight 
        {
            get
            {
                return _VideoHeight;
            }
            set
            {
                _VideoHeight = value;
            }
        }
        public DateTime CreatedDate 
        {
            get
            {
                // The check is needed in the getter as well as the setter, because the serializer
                // writes _CreatedDate straight into the field and only this read path sees such
                // values. For example, 09:00 Unspecified comes back as 09:00 Utc.
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
                return _CreatedDate;
            }
            set
            {
                _CreatedDate = value;
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
            }
        }
        public DateTime? UpdatedDate 
        {
            get
            {
                // For the nullable update time, null stays null and is never labelled. A value is
                // relabelled once and written back, so later reads leave it alone.
                if (_UpdatedDate.HasValue && _UpdatedDate.Value.Kind == DateTimeKind.Unspecified)
                    _UpdatedDate = DateTime.SpecifyKind(_UpdatedDate.Value, DateTimeKind.Utc);
                return _UpdatedDate;
            }
            set
            {
                _UpdatedDate = value;
                // Local-kind values are stored as Local; only Unspecified is changed.
                if (_UpdatedDate.HasValue && _UpdatedDate.Value.Kind == DateTimeKind.Unspecified)
                    _UpdatedDate = DateTime.SpecifyKind(_UpdatedDate.Value, DateTimeKind.Utc);
            }
        }


        [DataContract]
        public class RecordableDeviceExtendedProperties
        {
        }
    }
}
