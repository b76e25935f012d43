/*
 * Data-contract record with the same three serialized fields as ExternalContextDelivery,
 * associating a membership provider name and an external context ID with an
 * ExternalContextMappingType.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Stores the proper ExternalContextMappingType based on the external context the LDAP server gives.
    /// </summary>
    [DataContract]
    public class ExternalContextMapping
    {
        /// <summary>
        /// Serialization works on these private fields; the public properties below are plain
        /// pass-throughs with no validation, so null or empty strings are stored exactly as given.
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
        public class ExternalContextMappingExtendedProperties
        {
        }

        [DataMember]
        private ExternalContextMappingExtendedProperties extendedProperties = new ExternalContextMappingExtendedProperties();
        
        public ExternalContextMappingExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            
            // The setter accepts null, so code reading ExtendedProperties must not assume the
            // default empty instance is still in place.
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
