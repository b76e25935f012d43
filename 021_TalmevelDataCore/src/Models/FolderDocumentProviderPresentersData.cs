/*
 * Pairs an integer folder id with a user name string as a data contract, serialized through its
 * private fields rather than its properties.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class FolderDocumentProviderPresentersData
    {
        [DataMember]
        private FolderDocumentProviderPresentersDataExtendedProperties extendedProperties = new FolderDocumentProviderPresentersDataExtendedProperties();

        [DataMember]
        private int _FolderID;
        /// <summary>
        /// A reference type with no default, so it stays null until set or deserialized. The setter
        /// accepts null or empty strings without checks.
        /// </summary>
        [DataMember]
        private string _UserName;

        public FolderDocumentProviderPresentersDataExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }
            set
            {
                extendedProperties = value;
            }
        }

        public int FolderID
        {
            get
            {
                return _FolderID;
            }
            set
            {
                _FolderID = value;
            }
        }

        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }

        /// <summary>
        /// Empty, so it adds only an empty element to the payload.
        /// </summary>
        [DataContract]
        public class FolderDocumentProviderPresentersDataExtendedProperties
        {
        }
    }
}
