/*
 * Records a machine identifier and its last check-in time as a serialized data object with
 * pass-through properties and an empty extension slot.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class RecorderStream
    {
        [DataMember]
        private string _MachineSID;

        /// <summary>
        /// A non-nullable double, so a stream that never checked in serializes 0 here.
        /// </summary>
        [DataMember]
        private double _LastCheckin;

        [DataContract]
        public class RecorderStreamExtendedProperties
        {
        }

        /// <summary>
        /// Set by the initializer only when the object is built with new; deserialized instances
        /// take this field from the payload instead.
        /// </summary>
        [DataMember]
        private RecorderStreamExtendedProperties extendedProperties = new RecorderStreamExtendedProperties();

        public RecorderStreamExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }

            set
            {
                this.extendedProperties = value;
            }
        }

        public string MachineSID
        {
            get
            {
                return _MachineSID;
            }

            set
            {
                this._MachineSID = value;
            }
        }

        public double LastCheckin
        {
            get
            {
                return _LastCheckin;
            }

            set
            {
                this._LastCheckin = value;
            }
        }
    }
}
