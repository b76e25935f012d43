using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model for Session and Folder affiliation.
    /// </summary>
    [DataContract]
    public class SearchableObjectAffiliationData
    {
        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        public Guid PublicId { get { return _PublicId; } set { _PublicId = value; } }
        /// <summary>
        /// Pairs a public ID with an affiliation ID. The contract names come from these private
        /// fields, so renaming them breaks stored or transmitted data.
        /// </summary>
        [DataMember] private Guid _PublicId;
        public int AffiliationId { get { return _AffiliationId; } set { _AffiliationId = value; } }
        [DataMember] private int _AffiliationId;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public SearchableObjectAffiliationDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private SearchableObjectAffiliationDataExtendedProperties extendedProperties = new SearchableObjectAffiliationDataExtendedProperties();

        /// <summary>
        /// Session Document
        /// </summary>
        [DataContract]
        public class SearchableObjectAffiliationDataExtendedProperties
        {
        }
    }
}
