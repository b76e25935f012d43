/*
 * Serializable row of affiliation, session-group and delivery ids with a 64-bit DeliveryIndex; the
 * serializer reads and writes the private fields directly, and the properties only pass values
 * through.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class OrderedDeliveryTuple
    {
        [DataMember]
        private OrderedDeliveryTupleExtendedProperties extendedProperties = new OrderedDeliveryTupleExtendedProperties();
        public OrderedDeliveryTupleExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private int _SessionGroupId;
        [DataMember]
        private int _DeliveryId;
        /// <summary>
        /// A long, unlike the int ids, so an int assigns implicitly but going back to int needs an
        /// explicit cast; nothing in this class orders, checks or generates the index.
        /// </summary>
        [DataMember]
        private long _DeliveryIndex;
        public int AffiliationId 
        {  
            get { return _AffiliationId; }  
            set { _AffiliationId = value; }  
        }
        public int SessionGroupId 
        {  
            get { return _SessionGroupId; }  
            set { _SessionGroupId = value; }  
        }
        public int DeliveryId 
        {  
            get { return _DeliveryId; }  
            set { _DeliveryId = value; }  
        }
        public long DeliveryIndex 
        {  
            get { return _DeliveryIndex; }  
            set { _DeliveryIndex = value; }  
        }
        [DataContract]
        public class OrderedDeliveryTupleExtendedProperties
        {
        }
    }
}
