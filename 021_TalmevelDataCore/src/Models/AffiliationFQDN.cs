/*
 * Serializable holder pairing a host-name string with an empty extended-properties bag; the
 * serializer reads and writes the private fields directly, so the properties only pass values
 * through.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class AffiliationFQDN
    {
        [DataMember]
        private AffiliationFQDNExtendedProperties extendedProperties = new AffiliationFQDNExtendedProperties();
        public AffiliationFQDNExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// The serialized member is named after the field, _fqdn, so renaming it changes the data
        /// shape.
        /// </summary>
        [DataMember]
        private string _fqdn;
        public string FQDN
        {
            get { return _fqdn; }
            set { _fqdn = value; }
        }
        [DataContract]
        public class AffiliationFQDNExtendedProperties
        {
        }
    }
}
