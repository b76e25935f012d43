/*
 * Holds values for one stream of a session: the session id, the stream's life-cycle state and
 * public id, an optional transcription request id with its provider data string, and the stream
 * owner's user name with an optional profile id and names. Each property passes straight through
 * to a private field, and the DataMember attributes on those fields make the underscored field
 * names the serialized member names.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model for Session fetch from the database.
    /// </summary>
    [DataContract]
    public class DeliveryDocumentProviderStreamData
    {
        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        public int SessionId { get { return _SessionId; } set { _SessionId = value; } }
        [DataMember] private int _SessionId;
        public LifeCycleState StreamLifeCycleState { get { return _StreamLifeCycleState; } set { _StreamLifeCycleState = value; } }
        [DataMember] private LifeCycleState _StreamLifeCycleState;
        public Guid StreamPublicID { get { return _StreamPublicID; } set { _StreamPublicID = value; } }
        [DataMember] private Guid _StreamPublicID;
        /// <summary>
        /// Nullable, so null can stand for an absent transcription request id; the provider data
        /// string beside it is kept as an opaque string and is not parsed in this type.
        /// </summary>
        public Guid? TranscriptionRequestPublicID { get { return _TranscriptionRequestPublicID; } set { _TranscriptionRequestPublicID = value; } }
        [DataMember] private Guid? _TranscriptionRequestPublicID;
        public string TranscriptionRequestProviderData { get { return _TranscriptionRequestProviderData; } set { _TranscriptionRequestProviderData = value; } }
        [DataMember] private string _TranscriptionRequestProviderData;
        public string StreamUserName { get { return _StreamUserName; } set { _StreamUserName = value; } }
        [DataMember] private string _StreamUserName;
        /// <summary>
        /// The profile id is nullable while the name fields are strings, so all three can be null
        /// together when no profile values are present.
        /// </summary>
        public int? ProfileID { get { return _ProfileID; } set { _ProfileID = value; } }
        [DataMember] private int? _ProfileID;
        public string ProfileFirstName { get { return _ProfileFirstName; } set { _ProfileFirstName = value; } }
        [DataMember] private string _ProfileFirstName;
        public string ProfileLastName { get { return _ProfileLastName; } set { _ProfileLastName = value; } }
        [DataMember] private string _ProfileLastName;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public DeliveryDocumentProviderStreamDataExtendedProperties ExtendedProperties
        {
            // Returns the stored instance, not a copy.
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }
        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private DeliveryDocumentProviderStreamDataExtendedProperties extendedProperties = new DeliveryDocumentProviderStreamDataExtendedProperties();

        /// <summary>
        /// Session Document
        /// </summary>
        [DataContract]
        public class DeliveryDocumentProviderStreamDataExtendedProperties
        {
        }
    }
}
