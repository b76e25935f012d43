/*
 * Models a user agent string and its parsed parts as data contracts. UserAgent keeps the raw
 * string, nullable IDs for each part, and a processed flag, while the other five types hold
 * descriptive values for those parts. Each type serializes its private [DataMember] fields
 * directly, so deserialization bypasses the pass-through properties, and each carries an empty
 * nested ExtendedProperties type. Only the brand and form-factor types have an ID member. Both are
 * short, the same width as UserAgent's DeviceBrandID and DeviceFormFactorID.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class UserAgent
    {
        /// <summary>
        /// The string is stored as given, and nothing here parses it into the ID fields, which are
        /// set separately.
        /// </summary>
        [DataMember]
        private string _RawUserAgent;
        /// <summary>
        /// Each ID is nullable, so null means unset and is distinct from 0. Brand and form factor
        /// are short, up to 32767, while family, operating system and client are int.
        /// </summary>
        [DataMember]
        private Nullable<short> _DeviceBrandID;
        [DataMember]
        private Nullable<Int32> _DeviceFamilyID;
        [DataMember]
        private Nullable<short> _DeviceFormFactorID;
        [DataMember]
        private Nullable<Int32> _OperatingSystemID;
        [DataMember]
        private Nullable<Int32> _ClientID;
        /// <summary>
        /// This starts false on a new instance and has no link to the ID fields. It can be true
        /// while every ID is null, or false while all of them are set.
        /// </summary>
        [DataMember]
        private bool _IsProcessed;
        /// <summary>
        /// The initializer runs only for new. DataContractSerializer skips constructors and
        /// initializers, so a deserialized instance holds what the stream supplied, or null if the
        /// element is absent.
        /// </summary>
        [DataMember]
        private UserAgentExtendedProperties extendedProperties = new UserAgentExtendedProperties();
        public UserAgentExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public string RawUserAgent
        {
            get
            {
                return _RawUserAgent;
            }
            set
            {
                _RawUserAgent = value;
            }
        }

        public Nullable<short> DeviceBrandID
        {
            get
            {
                return _DeviceBrandID;
            }
            set
            {
                _DeviceBrandID = value;
            }
        }

        public Nullable<int> DeviceFamilyID
        {
            get
            {
                return _DeviceFamilyID;
            }
            set
            {
                _DeviceFamilyID = value;
            }
        }

        public Nullable<short> DeviceFormFactorID
        {
            get
            {
                return _DeviceFormFactorID;
            }
            set
            {
                _DeviceFormFactorID = value;
            }
        }

        public Nullable<int> OperatingSystemID
        {
            get
            {
                return _OperatingSystemID;
            }
            set
            {
                _OperatingSystemID = value;
            }
        }

        public Nullable<int> ClientID
        {
            get
            {
                return _ClientID;
            }
            set
            {
                _ClientID = value;
            }
        }

        public bool IsProcessed
        {
            get
            {
                return _IsProcessed;
            }
            set
            {
                _IsProcessed = value;
            }
        }

        /// <summary>
        /// This empty nested type serializes as an element with no children.
        /// </summary>
        [DataContract]
        public class UserAgentExtendedProperties
        {
            public UserAgentExtendedProperties()
            {
            }
        }
    }

    /// <summary>
    /// The short ID keeps values within -32768 to 32767. Nothing overrides Equals, so two instances
    /// with the same ID and Brand are still unequal.
    /// </summary>
    [DataContract]
    public class UserAgentDeviceBrand
    {
        [DataMember]
        private short _ID;
        /// <summary>
        /// The brand text is stored as given; null or empty is accepted.
        /// </summary>
        [DataMember]
        private string _Brand;
        /// <summary>
        /// As in UserAgent, this initializer is skipped on deserialization, so the field may be
        /// null afterwards.
        /// </summary>
        [DataMember]
        private UserAgentDeviceBrandExtendedProperties extendedProperties = new UserAgentDeviceBrandExtendedProperties();
        public UserAgentDeviceBrandExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public short ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public string Brand
        {
            get
            {
                return _Brand;
            }
            set
            {
                _Brand = value;
            }
        }

        [DataContract]
        public class UserAgentDeviceBrandExtendedProperties
        {
            public UserAgentDeviceBrandExtendedProperties()
            {
            }
        }
    }

    /// <summary>
    /// This type has no ID member, so an instance carries only the family name and its empty
    /// extended properties.
    /// </summary>
    [DataContract]
    public class UserAgentDeviceFamily
    {
        /// <summary>
        /// The device family, operating system and client types each declare their own separate
        /// Family string and share no common type.
        /// </summary>
        [DataMember]
        private string _Family;
        [DataMember]
        private UserAgentDeviceFamilyExtendedProperties extendedProperties = new UserAgentDeviceFamilyExtendedProperties();
        public UserAgentDeviceFamilyExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public string Family
        {
            get
            {
                return _Family;
            }
            set
            {
                _Family = value;
            }
        }

        [DataContract]
        public class UserAgentDeviceFamilyExtendedProperties
        {
            public UserAgentDeviceFamilyExtendedProperties()
            {
            }
        }
    }

    /// <summary>
    /// The shape matches UserAgentDeviceBrand: a short ID and a text value, with no check that ID
    /// is positive or that FormFactor is set.
    /// </summary>
    [DataContract]
    public class UserAgentDeviceFormFactor
    {
        [DataMember]
        private short _ID;
        [DataMember]
        private string _FormFactor;
        [DataMember]
        private UserAgentDeviceFormFactorExtendedProperties extendedProperties = new UserAgentDeviceFormFactorExtendedProperties();
        public UserAgentDeviceFormFactorExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public short ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public string FormFactor
        {
            get
            {
                return _FormFactor;
            }
            set
            {
                _FormFactor = value;
            }
        }

        [DataContract]
        public class UserAgentDeviceFormFactorExtendedProperties
        {
            public UserAgentDeviceFormFactorExtendedProperties()
            {
            }
        }
    }

    /// <summary>
    /// Version parts are separate nullable ints. A version 10.0 with no patch is stored as major
    /// 10, minor 0, patch null and minor patch null, and 0 and null stay distinct.
    /// </summary>
    [DataContract]
    public class UserAgentOperatingSystem
    {
        [DataMember]
        private string _Family;
        [DataMember]
        private Nullable<int> _MajorVersion;
        [DataMember]
        private Nullable<int> _MinorVersion;
        [DataMember]
        private Nullable<int> _PatchVersion;
        /// <summary>
        /// Only this type has a fourth version part; UserAgentClient stops at PatchVersion.
        /// </summary>
        [DataMember]
        private Nullable<int> _MinorPatchVersion;
        [DataMember]
        private UserAgentOperatingSystemExtendedProperties extendedProperties = new UserAgentOperatingSystemExtendedProperties();
        public UserAgentOperatingSystemExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public string Family
        {
            get
            {
                return _Family;
            }
            set
            {
                _Family = value;
            }
        }

        /// <summary>
        /// Parts are independent, so a null MajorVersion alongside a set MinorVersion is accepted;
        /// nothing enforces that lower parts require higher ones.
        /// </summary>
        public Nullable<int> MajorVersion
        {
            get
            {
                return _MajorVersion;
            }
            set
            {
                _MajorVersion = value;
            }
        }

        public Nullable<int> MinorVersion
        {
            get
            {
                return _MinorVersion;
            }
            set
            {
                _MinorVersion = value;
            }
        }

        public Nullable<int> PatchVersion
        {
            get
            {
                return _PatchVersion;
            }
            set
            {
                _PatchVersion = value;
            }
        }

        public Nullable<int> MinorPatchVersion
        {
            get
            {
                return _MinorPatchVersion;
            }
            set
            {
                _MinorPatchVersion = value;
            }
        }

        [DataContract]
        public class UserAgentOperatingSystemExtendedProperties
        {
            public UserAgentOperatingSystemExtendedProperties()
            {
            }
        }
    }

    /// <summary>
    /// The version layout matches UserAgentOperatingSystem without MinorPatchVersion, so a client
    /// version 3.6.1 becomes major 3, minor 6, patch 1.
    /// </summary>
    [DataContract]
    public class UserAgentClient
    {
        [DataMember]
        private string _Family;
        [DataMember]
        private Nullable<int> _MajorVersion;
        [DataMember]
        private Nullable<int> _MinorVersion;
        [DataMember]
        private Nullable<int> _PatchVersion;
        [DataMember]
        private UserAgentClientExtendedProperties extendedProperties = new UserAgentClientExtendedProperties();
        public UserAgentClientExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public string Family
        {
            get
            {
                return _Family;
            }
            set
            {
                _Family = value;
            }
        }

        public Nullable<int> MajorVersion
        {
            get
            {
                return _MajorVersion;
            }
            set
            {
                _MajorVersion = value;
            }
        }

        public Nullable<int> MinorVersion
        {
            get
            {
                return _MinorVersion;
            }
            set
            {
                _MinorVersion = value;
            }
        }

        public Nullable<int> PatchVersion
        {
            get
            {
                return _PatchVersion;
            }
            set
            {
                _PatchVersion = value;
            }
        }

        /// <summary>
        /// This type has no members, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class UserAgentClientExtendedProperties
        {
            public UserAgentClientExtendedProperties()
            {
            }
        }
    }
}
