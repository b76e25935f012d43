/*
 * Bundles values for one user: the user id, when the user was added, an affiliation descriptor
 * string and an optional site default content language. All members are pass-through properties
 * over serialized fields.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Shared;

    [DataContract]
    public class UserDocumentProviderBaseData
    {
        [DataMember]
        private Guid _UserId;
        /// <summary>
        /// Unlike the other nullable dates in these models, DateAdded gets no UTC labelling, so a
        /// value deserialized or assigned as Unspecified keeps that kind.
        /// </summary>
        [DataMember]
        private DateTime? _DateAdded;
        [DataMember]
        private string _AffiliationDescriptor;
        /// <summary>
        /// A null language means no site default is set. A value, when present, is stored without
        /// checking it against the defined enum members.
        /// </summary>
        [DataMember]
        private ContentLanguage? _SiteDefaultContentLanguage;

        [DataMember]
        UserDocumentProviderBaseDataExtendedProperties extendedProperties = new UserDocumentProviderBaseDataExtendedProperties();

        public UserDocumentProviderBaseDataExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid UserId 
        {
            get
            {
                return _UserId;
            }
            set
            {
                _UserId = value;
            }
        }
        public DateTime? DateAdded 
        {
            get
            {
                return _DateAdded;
            }
            set
            {
                _DateAdded = value;
            }
        }
        public string AffiliationDescriptor 
        {
            get
            {
                return _AffiliationDescriptor;
            }
            set
            {
                _AffiliationDescriptor = value;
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
        public class UserDocumentProviderBaseDataExtendedProperties
        {
        }
    }
}
