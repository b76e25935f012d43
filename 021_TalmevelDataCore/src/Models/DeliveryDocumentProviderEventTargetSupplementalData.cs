using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model for Session fetch from the database.
    /// </summary>
    [DataContract]
    public class DeliveryDocumentProviderEventTargetSupplementalData
    {
        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        public int EventTargetID { get { return _EventTargetID; } set { _EventTargetID = value; } }
        /// <summary>
        /// EventTargetSessionID links this row to its session. ProfileID and the name fields are
        /// nullable or reference types and may be absent when no profile is joined.
        /// </summary>
        [DataMember] private int _EventTargetID;
        public int EventTargetSessionID { get { return _EventTargetSessionID; } set { _EventTargetSessionID = value; } }
        [DataMember] private int _EventTargetSessionID;
        public string EventTargetUserName { get { return _EventTargetUserName; } set { _EventTargetUserName = value; } }
        [DataMember] private string _EventTargetUserName;
        public int? ProfileID { get { return _ProfileID; } set { _ProfileID = value; } }
        /// <summary>
        /// Null when the event target's user has no profile; the first and last name may then also
        /// be null.
        /// </summary>
        [DataMember] private int? _ProfileID;
        public string ProfileFirstName { get { return _ProfileFirstName; } set { _ProfileFirstName = value; } }
        [DataMember] private string _ProfileFirstName;
        public string ProfileLastName { get { return _ProfileLastName; } set { _ProfileLastName = value; } }
        [DataMember] private string _ProfileLastName;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public DeliveryDocumentProviderEventTargetSupplementalDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private DeliveryDocumentProviderEventTargetSupplementalDataExtendedProperties extendedProperties = new DeliveryDocumentProviderEventTargetSupplementalDataExtendedProperties();

        /// <summary>
        /// Session Document
        /// </summary>
        [DataContract]
        public class DeliveryDocumentProviderEventTargetSupplementalDataExtendedProperties
        {
        }
    }
}
