/*
 * Bundles values for one group: an int group id, the owner's username and an optional site default
 * content language. They are exposed as pass-through properties over serialized fields with no
 * checks or conversions.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using Talmevel.Shared;

    [DataContract]
    public class UserGroupDocumentProviderBaseData
    {
        /// <summary>
        /// The serialized member name follows the field spelling, _GroupID with a capital D, not
        /// the casing of any other id.
        /// </summary>
        [DataMember]
        private int _GroupID;
        /// <summary>
        /// The owner is held as username text rather than as an id; it is stored as given and may
        /// be null.
        /// </summary>
        [DataMember]
        private string _OwnerUsername;
        [DataMember]
        private ContentLanguage? _SiteDefaultContentLanguage;

        [DataMember]
        UserGroupDocumentProviderBaseDataExtendedProperties extendedProperties = new UserGroupDocumentProviderBaseDataExtendedProperties();

        public UserGroupDocumentProviderBaseDataExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int GroupID 
        {
            get
            {
                return _GroupID;
            }
            set
            {
                _GroupID = value;
            }
        }
        public string OwnerUsername 
        {
            get
            {
                return _OwnerUsername;
            }
            set
            {
                _OwnerUsername = value;
            }
        }
        public ContentLanguage? SiteDefaultContentLanguage 
        {
            get
            {
                return _SiteDefaultContentLanguage;
            }
            set
            {
                _SiteDefaultContentLanguage = value;
            }
        }


        [DataContract]
        public class UserGroupDocumentProviderBaseDataExtendedProperties
        {
        }
    }
}
