using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Common.Helpers;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// External mapping for a group or session
    /// </summary>
    [DataContract]
    public class ExternalMapping
    {
        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// Gets or sets the type of the external context.
        /// </summary>
        /// <value>The type of the external context.</value>
        [DataMember]
        public ExternalContextMappingType ExternalContextType { get; set; }

        /// <summary>
        /// Gets or sets the name of the id provider.
        /// </summary>
        /// <value>The name of the id provider.</value>
        [DataMember]
        public string IdProviderName { get; set; }

        /// <summary>
        /// Gets or sets the type of the id provider.
        /// </summary>
        /// <value>The type of the id provider.</value>
        [DataMember]
        public IdProviderType? IdProviderType { get; set; }
    }
}
