/*
 * Carries the data of one task record, made up of session, delivery and stream Guids, a tag, a
 * stream type, a creation time and an optional flag. The serializer reads and writes the private
 * [DataMember] fields, not the public properties. Most properties simply pass their field through.
 * createDate is the exception: it relabels an Unspecified Kind as Utc both when set and when read.
 * The read path matters because deserialization fills _createDate directly and never runs the
 * setter.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ConvertToOnDemandTaskData
    {
        public ConvertToOnDemandTaskDataExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid SessionPublicID
        {
            get { return _SessionPublicID; }
            set { _SessionPublicID = value; }
        }

        public Guid DeliveryPublicID
        {
            get { return _DeliveryPublicID; }
            set { _DeliveryPublicID = value; }
        }

        public Guid StreamPublicID
        {
            get { return _StreamPublicID; }
            set { _StreamPublicID = value; }
        }

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public StreamType StreamType
        {
            get { return _streamType; }
            set { _streamType = value; }
        }

        /// <summary>
        /// SpecifyKind only relabels the value and does not shift the clock, so 14:30 with
        /// Unspecified kind comes back as 14:30 Utc. A Local value keeps its Local kind and is not
        /// converted. An unset field is DateTime.MinValue with Unspecified kind, so it reads back
        /// as MinValue in Utc.
        /// </summary>
        public DateTime createDate
        {
            get {
                if (_createDate.Kind == DateTimeKind.Unspecified)
                {
                    _createDate = DateTime.SpecifyKind(_createDate, DateTimeKind.Utc);
                }
                return _createDate; }
            set 
            {
                _createDate = value;
                if (_createDate.Kind == DateTimeKind.Unspecified)
                {
                    _createDate = DateTime.SpecifyKind(_createDate, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Three-state: null means no value was given, which is distinct from an explicit false.
        /// </summary>
        public bool? DisableMuxDelay
        {
            get { return _disableMuxDelay; }
            set { _disableMuxDelay = value; }
        }
        /// <summary>
        /// Objects built with new start with an empty instance here; the setter can replace it with
        /// any value, including null.
        /// </summary>
        [DataMember]
        private ConvertToOnDemandTaskDataExtendedProperties extendedProperties = new ConvertToOnDemandTaskDataExtendedProperties();
        [DataMember]
        private Guid _SessionPublicID;
        [DataMember]
        private Guid _DeliveryPublicID;
        [DataMember]
        private Guid _StreamPublicID;
        [DataMember]
        private string _tag;
        [DataMember]
        private StreamType _streamType;
        [DataMember]
        private DateTime _createDate;
        [DataMember]
        private bool? _disableMuxDelay;
        
        /// <summary>
        /// Declares no data members, so ExtendedProperties carries no values for this type.
        /// </summary>
        [DataContract]
        public class ConvertToOnDemandTaskDataExtendedProperties
        {
        }
    }
}
