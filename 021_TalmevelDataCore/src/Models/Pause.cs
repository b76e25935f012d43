/*
 * Holds one pause as a serializable record with an identifier, start, duration, optional
 * copied-to-cuts flag and extension object. The serializer reads and writes the private fields
 * marked as members, while the properties pass values through unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    ///   DataContract for pauses
    /// </summary>
    [DataContract]
    public class Pause
    {
        [DataMember]
        private Guid _PublicID;

        [DataMember]
        private double _AbsoluteStart;

        [DataMember]
        private double _Duration;

        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        [DataMember]
        private bool? _HasBeenCopiedToCuts;

        /// <summary>
        /// The initializer runs only for objects made with new; the data contract serializer skips
        /// constructors and initializers, so a payload without this member leaves it null.
        /// </summary>
        [DataMember]
        private PauseExtendedProperties extendedProperties = new PauseExtendedProperties();

        public PauseExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }

            set
            {
                // Accepts null as given.
                extendedProperties = value;
            }
        }

        public Guid PublicID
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

        public double AbsoluteStart
        {
            get
            {
                return _AbsoluteStart;
            }

            set
            {
                _AbsoluteStart = value;
            }
        }

        public double Duration
        {
            get
            {
                return _Duration;
            }

            set
            {
                _Duration = value;
            }
        }

        public bool? HasBeenCopiedToCuts
        {
            get
            {
                return _HasBeenCopiedToCuts;
            }

            set
            {
                _HasBeenCopiedToCuts = value;
            }
        }

        /// <summary>
        /// Declares no members, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class PauseExtendedProperties
        {
        }
    }
}
