/*
 * Carries one delivery's rating count, with affiliation and session group ids, as a serializable
 * data contract. DataMember sits on the private fields, so serialization reads and writes them
 * directly while the public properties only wrap them.
 */
using Talmevel.Shared.DescriptiveEnum;
using System;
using System.Runtime.Serialization;


namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Delivery_RatingCounts
    {
        /// <summary>
        /// Serialized names come from these field names rather than the properties, so renaming a
        /// field such as _DeliveryID changes the data contract.
        /// </summary>
        [DataMember]
        private System.Int32 _DeliveryID;
        /// <summary>
        /// Nullable, so an absent count stays null instead of reading as zero.
        /// </summary>
        [DataMember]
        private System.Nullable<System.Int64> _DeliveryRatingCount;
        [DataMember]
        private System.Int32 _AffiliationId;
        [DataMember]
        private System.Int32 _SessionGroupId;

        public View_Delivery_RatingCounts.View_Delivery_RatingCountsExtendedProperties ExtendedProperties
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

        public System.Int32 DeliveryId
        {
            get
            {
                return this._DeliveryID;
            }
            set
            {
                this._DeliveryID = value;
            }
        }

        public System.Nullable<System.Int64> DeliveryRatingCount
        {
            get
            {
                return this._DeliveryRatingCount;
            }
            set
            {
                this._DeliveryRatingCount = value;
            }
        }

        public System.Int32 AffiliationId
        {
            get
            {
                return this._AffiliationId;
            }
            set
            {
                this._AffiliationId = value;
            }
        }

        public System.Int32 SessionGroupId
        {
            get
            {
                return this._SessionGroupId;
            }
            set
            {
                this._SessionGroupId = value;
            }
        }

        /// <summary>
        /// The initializer runs only through the constructor; DataContractSerializer skips
        /// constructors and initializers, so after deserialization this holds whatever the payload
        /// supplied.
        /// </summary>
        [DataMember]
        private View_Delivery_RatingCounts.View_Delivery_RatingCountsExtendedProperties extendedProperties = new View_Delivery_RatingCounts.View_Delivery_RatingCountsExtendedProperties();
        public View_Delivery_RatingCounts()
        {
        }

        /// <summary>
        /// Has no members, so it serializes as an empty element while keeping its place in the
        /// contract.
        /// </summary>
        [DataContract]
        public class View_Delivery_RatingCountsExtendedProperties
        {
            public View_Delivery_RatingCountsExtendedProperties() {
            }
        }
    }
}
