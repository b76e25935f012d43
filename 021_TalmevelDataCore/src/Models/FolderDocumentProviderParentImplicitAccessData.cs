/*
 * Pairs an integer folder id with a GroupType in a serializable data contract. Its private fields
 * are the serialized members, and its properties only pass values through.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class FolderDocumentProviderParentImplicitAccessData
    {
        /// <summary>
        /// Objects created with new get a fresh empty bag here. A deserialized object gets whatever
        /// the payload holds instead.
        /// </summary>
        [DataMember]
        private FolderDocumentProviderParentImplicitAccessDataExtendedProperties extendedProperties = new FolderDocumentProviderParentImplicitAccessDataExtendedProperties();

        [DataMember]
        private int _FolderID;
        [DataMember]
        private GroupType _GroupType;

        public FolderDocumentProviderParentImplicitAccessDataExtendedProperties ExtendedProperties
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

        public GroupType GroupType
        {
            get
            {
                return _GroupType;
            }
            set
            {
                _GroupType = value;
            }
        }

        /// <summary>
        /// Has no members, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class FolderDocumentProviderParentImplicitAccessDataExtendedProperties
        {
        }
    }

}
