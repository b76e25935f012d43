/*
 * Serializable record of a license type, version, sequence number, raw byte chunk and creation
 * time, with an empty extended-properties bag. Values move through private data-member fields, and
 * only CreationTime adds logic, relabelling unspecified-kind times as UTC.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ThirdPartyLicense
    {
        [DataMember]
        private ThirdPartyLicenseExtendedProperties extendedProperties = new ThirdPartyLicenseExtendedProperties();
        public ThirdPartyLicenseExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private ThirdPartyLicenseType _Type;
        [DataMember]
        private int _Version;
        [DataMember]
        private int _Sequence;
        /// <summary>
        /// The Chunk property returns and stores this same array reference, so any change a caller
        /// makes to the array is seen by this object.
        /// </summary>
        [DataMember]
        private byte[] _Chunk;
        [DataMember]
        private DateTime _CreationTime;
        public ThirdPartyLicenseType Type 
        {  
            get { return _Type; }  
            set { _Type = value; }  
        }
        public int Version 
        {  
            get { return _Version; }  
            set { _Version = value; }  
        }
        public int Sequence 
        {  
            get { return _Sequence; }  
            set { _Sequence = value; }  
        }
        public byte[] Chunk 
        {  
            get { return _Chunk; }  
            set { _Chunk = value; }  
        }
        /// <summary>
        /// Relabels rather than converts: an unspecified 08:30 becomes 08:30 UTC, and a Local value
        /// stays Local. The getter covers values deserialized straight into the field and stores
        /// the relabelled result.
        /// </summary>
        public DateTime CreationTime 
        {  
            get 
            {
                if (_CreationTime.Kind == DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
                }
                return _CreationTime;
            }
            set 
            {
                _CreationTime = value;
                if (_CreationTime.Kind == DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
                }
            }
        }
        [DataContract]
        public class ThirdPartyLicenseExtendedProperties
        {
        }
    }
}
