/*
 * Pairs a device configuration id with a recordable device id, two flags (ignore and enabled) and
 * a creation time. The flags are independent bools, and nothing here stops both from being true.
 * CreatedDate is the one member with logic: it labels unspecified times as UTC.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeviceConfigurationItem
    {
        [DataMember]
        private int _DeviceConfigurationId;
        [DataMember]
        private int _RecordableDeviceId;
        [DataMember]
        private bool _DeviceToIgnore;
        [DataMember]
        private bool _EnabledDevice;
        [DataMember]
        private DateTime _CreatedDate;

        /// <summary>
        /// The empty nested contract is still a serialized member. Adding DataMember fields to the
        /// nested class extends the payload without touching the outer fields.
        /// </summary>
        [DataMember]
        DeviceConfigurationItemExtendedProperties extendedProperties = new DeviceConfigurationItemExtendedProperties();

        public DeviceConfigurationItemExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int DeviceConfigurationId 
        {
            get
            {
                return _DeviceConfigurationId;
            }
            set
            {
                _DeviceConfigurationId = value;
            }
        }
        public int RecordableDeviceId 
        {
            get
            {
                return _RecordableDeviceId;
            }
            set
            {
                _RecordableDeviceId = value;
            }
        }
        public bool DeviceToIgnore 
        {
            get
            {
                return _DeviceToIgnore;
            }
            set
            {
                _DeviceToIgnore = value;
            }
        }
        public bool EnabledDevice 
        {
            get
            {
                return _EnabledDevice;
            }
            set
            {
                _EnabledDevice = value;
            }
        }
        public DateTime CreatedDate 
        {
            get
            {
                // The getter repeats the setter's check because the serializer fills _CreatedDate
                // directly. SpecifyKind changes only the Kind, so the ticks and the clock time
                // stay the same.
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
                return _CreatedDate;
            }
            set
            {
                _CreatedDate = value;
                // Assignments made in code are labelled at once, so later reads find nothing to
                // change.
                if (_CreatedDate.Kind == DateTimeKind.Unspecified)
                    _CreatedDate = DateTime.SpecifyKind(_CreatedDate, DateTimeKind.Utc);
            }
        }


        [DataContract]
        public class DeviceConfigurationItemExtendedProperties
        {
        }
    }
}
