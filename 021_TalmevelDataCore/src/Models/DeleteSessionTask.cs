/*
 * Holds the inputs for deleting one session as a data contract. Only the private fields are marked
 * [DataMember], so DataContractSerializer reads and writes the fields directly and skips the plain
 * property accessors.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeleteSessionTask
    {
        /// <summary>
        /// Objects built with new start with an empty extension object. DataContractSerializer
        /// creates instances without running field initializers, so after deserialization this
        /// field holds whatever the payload carried, null included.
        /// </summary>
        [DataMember]
        private DeleteSessionTaskExtendedProperties extendedProperties = new DeleteSessionTaskExtendedProperties();

        public DeleteSessionTaskExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class DeleteSessionTaskExtendedProperties
        {}
        [DataMember]
        private Guid _DeletedSessionPublicId;

        public Guid DeletedSessionPublicId
        {
            get { return _DeletedSessionPublicId; }
            set { _DeletedSessionPublicId = value; }
        }

        [DataMember]
        private int _DeletedSesssionContentStoreId;

        public int DeletedSesssionContentStoreId
        {
            get { return _DeletedSesssionContentStoreId; }
            set { _DeletedSesssionContentStoreId = value; }
        }

        [DataMember]
        private bool _IsErasure;

        public bool IsErasure
        {
            get { return _IsErasure; }
            set { _IsErasure = value; }
        }

        /// <summary>
        /// Null is accepted, and nothing in this class checks the key.
        /// </summary>
        [DataMember]
        private string _RequestorUserKey;

        public string RequestorUserKey
        {
            get { return _RequestorUserKey; }
            set { _RequestorUserKey = value; }
        }
    }
}
