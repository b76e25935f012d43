/*
 * Describes one upload to delete as a data contract, keyed both by a 64-bit database id and by a
 * public Guid, together with a content store number and a target string. Serialization goes
 * through the [DataMember] private fields, so the accessors add nothing on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeleteUploadTask
    {
        /// <summary>
        /// The initializer runs only for instances built with new; deserialization leaves the field
        /// as the payload supplied it.
        /// </summary>
        [DataMember]
        private DeleteUploadTaskExtendedProperties extendedProperties = new DeleteUploadTaskExtendedProperties();

        public DeleteUploadTaskExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class DeleteUploadTaskExtendedProperties
        {}
        [DataMember]
        private Int64 _Id;

        ///<summary>
        ///Database Id for this UploadTask
        ///</summary>
        public Int64 Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [DataMember]
        private int _ContentStoreId;

        public int ContentStoreId
        {
            get { return _ContentStoreId; }
            set { _ContentStoreId = value; }
        }

        [DataMember]
        private Guid _UploadPublicId;

        public Guid UploadPublicId
        {
            get { return _UploadPublicId; }
            set { _UploadPublicId = value; }
        }

        [DataMember]
        private string _UploadTarget;

        public string UploadTarget
        {
            get { return _UploadTarget; }
            set { _UploadTarget = value; }
        }
    }
}
