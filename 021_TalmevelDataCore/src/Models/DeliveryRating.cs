/*
 * Pairs one rating value with the Guid of the user it belongs to, as a DataContract object whose
 * private fields are the serialized members and whose properties pass values straight through.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeliveryRating
    {
        /// <summary>
        /// A float stored and serialized exactly as given; the class applies no range rule to it.
        /// </summary>
        [DataMember]
        private float _Rating;

        /// <summary>
        /// A Guid field that defaults to Guid.Empty when never set.
        /// </summary>
        [DataMember]
        private Guid _UserID;

        [DataContract]
        public class DeliveryRatingExtendedProperties
        {
        }

        [DataMember]
        private DeliveryRatingExtendedProperties extendedProperties = new DeliveryRatingExtendedProperties();

        public DeliveryRatingExtendedProperties ExtendedProperties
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

        public float Rating
        {
            get
            {
                return _Rating;
            }

            set
            {
                this._Rating = value;
            }
        }

        public Guid UserID
        {
            get
            {
                return _UserID;
            }

            set
            {
                this._UserID = value;
            }
        }
    }
}
