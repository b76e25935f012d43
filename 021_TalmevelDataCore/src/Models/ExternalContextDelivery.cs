/*
 * Data-contract record that pairs a membership provider name and an external context ID string
 * with an ExternalContextMappingType, plus an extension object for data not exposed in the schema.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Stores the mapping of external context strings to types.
    /// </summary>
    [DataContract]
    public class ExternalContextDelivery
    {
        /// <summary>
        /// DataMember sits on the private backing fields, not on the properties, so the serializer
        /// reads and writes these fields directly and bypasses the property accessors.
        /// </summary>
        [DataMember]
        private string _MembershipProviderName;
        
        [DataMember]
        private string _ExternalContextID;
        
        [DataMember]
        private ExternalContextMappingType _ExternalContextType;

        /// <summary>
        /// Place for storing properties not exposed in the schema.
        /// </summary>  
        [DataContract]
        public class ExternalContextDeliveryExtendedProperties
        {
        }

        /// <summary>
        /// The initializer runs only when the object is built with new; DataContractSerializer
        /// creates instances without running it, so after deserialization this field stays null
        /// unless the payload carries it.
        /// </summary>
        [DataMember]
        private ExternalContextDeliveryExtendedProperties extendedProperties = new ExternalContextDeliveryExtendedProperties();
        
        public ExternalContextDeliveryExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            
            set
            {
                this.extendedProperties = value;
            }
        }
        
        public string MembershipProviderName { get { return _MembershipProviderName; } set { _MembershipProviderName = value; } }
        public string ExternalContextID { get { return _ExternalContextID; } set { _ExternalContextID = value; } }
        public ExternalContextMappingType ExternalContextType { get { return _ExternalContextType; } set { _ExternalContextType = value; } }
    }
}
