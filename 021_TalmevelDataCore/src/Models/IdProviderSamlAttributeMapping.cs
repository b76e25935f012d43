/*
 * Holds one name with two value strings, plus an empty extension object. All of them are
 * serialized through private [DataMember] fields, and the public properties pass values through
 * unchanged.
 */
using Talmevel.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class IdProviderSamlAttributeMapping
    {
        public IdProviderSamlAttributeMappingExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// An independent second string; nothing here ties it to Value or requires either one to be
        /// set.
        /// </summary>
        public string Value2
        {
            get { return _Value2; }
            set { _Value2 = value; }
        }
        [DataMember]
        private IdProviderSamlAttributeMappingExtendedProperties extendedProperties = new IdProviderSamlAttributeMappingExtendedProperties();
        [DataMember]
        private string _Name;
        [DataMember]
        private string _Value;
        [DataMember]
        private string _Value2;
        
        /// <summary>
        /// Has no members, so ExtendedProperties carries no data for this type.
        /// </summary>
        [DataContract]
        public class IdProviderSamlAttributeMappingExtendedProperties
        {
        }
    }
}
