using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents relevant information for a stream associated with a HLSBroadcast.
    /// These streams are relevant for the CompositionPreset.  Only populated for preset 3 (multistream).
    /// Adapted to provide a PublicID for the TRACK option.
    /// </summary>
    [DataContract]
    public class HlsBroadcastStream
    {
        /// <summary>
        /// The initializer is skipped on deserialization, so this field may be null.
        /// </summary>
        [DataMember]
        private HlsBroadcastStreamExtendedProperties extendedProperties = new HlsBroadcastStreamExtendedProperties();

        public HlsBroadcastStreamExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class HlsBroadcastStreamExtendedProperties
        {}
        /// <summary>
        /// Unlike HlsBroadcast, which uses a Guid, this PublicID is an int that defaults to 0.
        /// </summary>
        [DataMember]
        private int _PublicID;

        public int PublicID
        {
            get
            {
                return _PublicID;
            }
            set
            {
                _PublicID = value;
            }
        }
    }
}
