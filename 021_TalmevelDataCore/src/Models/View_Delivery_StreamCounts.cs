/*
 * Pairs a delivery with its stream count, plus the affiliation and session group it belongs to.
 * Values sit in private DataMember fields, so DataContractSerializer writes them under the field
 * names; the properties are unchecked pass-throughs.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Delivery_StreamCounts
    {
        [DataContract]
        public class View_Delivery_StreamCountsExtendedProperties
        {
        }

        /// <summary>
        /// Null after deserialization when the data omits it, since initializers do not run then.
        /// </summary>
        [DataMember]
        private View_Delivery_StreamCountsExtendedProperties extendedProperties = new View_Delivery_StreamCountsExtendedProperties();
        /// <summary>
        /// Provides a section where additional properties can reside without breaking backwards compatability
        /// </summary>
        public View_Delivery_StreamCountsExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        #region Tbl_Delivery properties


        /// <summary>
        /// The field is spelled _DeliveryID while the property is DeliveryId; the serialized name
        /// follows the field, so keep this spelling to stay compatible.
        /// </summary>
        [DataMember]
        private int _DeliveryID;
        /// <summary>
        /// Nullable, so a missing count (null) is kept apart from a count of 0.
        /// </summary>
        [DataMember]
        private long? _StreamCount;

        #endregion
        #region Tbl_Delivery properties

        [DataMember]
        private int _AffiliationId;


        #endregion
        #region Tbl_SessionGroup properties

        [DataMember]
        private int _SessionGroupId;

        #endregion

        public int DeliveryId
        {
            get { return this._DeliveryID; }
            set { this._DeliveryID = value; }
        }

        public long? StreamCount
        {
            get { return this._StreamCount; }
            set { this._StreamCount = value; }
        }

        #region Tbl_Delivery properties

        public int AffiliationId
        {
            get { return this._AffiliationId; }
            set { this._AffiliationId = value; }
        }


        #endregion
        #region Tbl_SessionGroup properties

        public int SessionGroupId
        {
            get { return this._SessionGroupId; }
            set { this._SessionGroupId = value; }
        }

        #endregion

    }
}
