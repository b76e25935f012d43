/*
 * Describes one playback entry: its public Guid, a start and duration, and optional order, player
 * location, viewport rectangle and volume. The values are stored as serialized private fields
 * behind pass-through properties. Start and Duration are plain doubles that default to 0, while
 * every other value is nullable, so only those two are always present in a payload. No member is
 * computed from another; for example, no end position is derived from Start plus Duration.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class PlaybackProperty
    {
        [DataMember]
        private Guid _PublicID;

        /// <summary>
        /// Non-nullable, so an entry with no start written still serializes 0 rather than nothing.
        /// </summary>
        [DataMember]
        private double _Start;

        [DataMember]
        private double _Duration;

        /// <summary>
        /// Nullable, so an unordered entry (null) is distinct from one placed at position 0.
        /// </summary>
        [DataMember]
        private int? _Order;

        /// <summary>
        /// The type comes from another namespace, so this model depends on that shared object model
        /// for its serialized shape.
        /// </summary>
        [DataMember]
        private Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties.PlayerLocation? _PlayerLocation;

        /// <summary>
        /// The viewport's X, Y, height and width are each nullable on their own, so a payload can
        /// carry a partial rectangle. The class does not require all four together.
        /// </summary>
        [DataMember]
        private double? _ViewportCoordinateX;

        [DataMember]
        private double? _ViewportCoordinateY;

        [DataMember]
        private double? _ViewportHeight;

        [DataMember]
        private double? _ViewportWidth;

        [DataMember]
        private double? _Volume;

        [DataContract]
        public class PlaybackPropertyExtendedProperties
        {
        }

        /// <summary>
        /// The initializer runs only for objects built with new. After deserialization, this field
        /// holds whatever the payload carried for it.
        /// </summary>
        [DataMember]
        private PlaybackPropertyExtendedProperties extendedProperties = new PlaybackPropertyExtendedProperties();

        public PlaybackPropertyExtendedProperties ExtendedProperties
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

        public Guid PublicID
        {
            get
            {
                return _PublicID;
            }

            set
            {
                this._PublicID = value;
            }
        }

        public double Start
        {
            get
            {
                return _Start;
            }

            set
            {
                this._Start = value;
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
                this._Duration = value;
            }
        }

        public int? Order
        {
            get
            {
                return _Order;
            }

            set
            {
                this._Order = value;
            }
        }

        public Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties.PlayerLocation? PlayerLocation
        {
            get
            {
                return _PlayerLocation;
            }

            set
            {
                this._PlayerLocation = value;
            }
        }

        public double? ViewportCoordinateX
        {
            get
            {
                return _ViewportCoordinateX;
            }

            set
            {
                this._ViewportCoordinateX = value;
            }
        }

        public double? ViewportCoordinateY
        {
            get
            {
                return _ViewportCoordinateY;
            }

            set
            {
                this._ViewportCoordinateY = value;
            }
        }

        public double? ViewportHeight
        {
            get
            {
                return _ViewportHeight;
            }

            set
            {
                this._ViewportHeight = value;
            }
        }

        public double? ViewportWidth
        {
            get
            {
                return _ViewportWidth;
            }

            set
            {
                this._ViewportWidth = value;
            }
        }

        /// <summary>
        /// Nullable double stored as given, with no range applied.
        /// </summary>
        public double? Volume
        {
            get
            {
                return _Volume;
            }

            set
            {
                this._Volume = value;
            }
        }
    }
}
