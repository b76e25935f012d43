using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents the information needed to execute tool provisioning processes.
    /// </summary>
    [DataContract]
    public class LMSToolProvisionTask
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private LMSToolProvisionTaskExtendedProperties extendedProperties = new LMSToolProvisionTaskExtendedProperties();

        /// <summary>
        /// Backing data member for the IdProviderId property.
        /// </summary>
        [DataMember]
        private int _IdProviderId;

        /// <summary>
        /// Backing data member for the LMSProvisionType property.
        /// </summary>
        [DataMember]
        private LmsProvisionType _LMSProvisionType;

        /// <summary>
        /// Holds additional properties that may be necessary to perform tasks
        /// </summary>
        [DataContract]
        public class LMSToolProvisionTaskExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property.
        /// </summary>
        public LMSToolProvisionTaskExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get set accessor for the IdProviderId property. 
        /// </summary>
        public int IdProviderId
        {
            // Zero is the default and is not rejected here.
            get { return _IdProviderId; }
            set { _IdProviderId = value; }
        }

        /// <summary>
        /// Get set accessor for the LMSProvisionType property, can be LmsCourseProvisioning or LmsOrganizationProvisioning
        /// </summary>
        public LmsProvisionType LMSProvisionType
        {
            // An unset enum reads as its zero member, which may not be one of the two provision
            // types the summary names.
            get { return _LMSProvisionType; }
            set { _LMSProvisionType = value; }
        }
    }
}
