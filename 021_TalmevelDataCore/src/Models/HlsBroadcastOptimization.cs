/*
 * Serializable pair of an optimization provider type and a token string, with an empty
 * extended-properties bag; the serializer works on the private fields, so the properties only pass
 * values through.
 */
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class HlsBroadcastOptimization
    {
        [DataMember]
        private HlsBroadcastOptimizationExtendedProperties extendedProperties = new HlsBroadcastOptimizationExtendedProperties();
        public HlsBroadcastOptimizationExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        [DataMember]
        private OptimizationProviders _ProviderType;
        /// <summary>
        /// Kept as given with no checks; an unset token is null.
        /// </summary>
        [DataMember]
        private string _Token;
        public OptimizationProviders ProviderType 
        {  
            get { return _ProviderType; }  
            set { _ProviderType = value; }  
        }
        public string Token 
        {  
            get { return _Token; }  
            set { _Token = value; }  
        }
        [DataContract]
        public class HlsBroadcastOptimizationExtendedProperties
        {
        }
    }
}
