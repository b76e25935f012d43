/*
 * Describes a task that deletes the files of one session, identified by a numeric task Id, the
 * session's public ID and an integer content store ID, each serialized through its private field.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeleteSessionFilesTask
    {
        [DataMember]
        private long _Id;

        [DataMember]
        private Guid _SessionPublicId;

        [DataMember]
        private int _ContentStoreId;

        /// <summary>
        /// The initializer runs only when code calls new; DataContractSerializer builds instances
        /// without running it, so after deserialization this holds whatever the stream carried,
        /// including null if the member is absent.
        /// </summary>
        [DataMember]
        private DeleteSessionFilesTaskExtendedProperties extendedProperties = new DeleteSessionFilesTaskExtendedProperties();

        public DeleteSessionFilesTaskExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public long Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
            }
        }

        public Guid SessionPublicId
        {
            get { return _SessionPublicId; }
            set
            {
                _SessionPublicId = value;
            }
        }

        public int ContentStoreId
        {
            get { return _ContentStoreId; }
            set
            {
                _ContentStoreId = value;
            }
        }

        [DataContract]
        public class DeleteSessionFilesTaskExtendedProperties
        {
        }
    }
}
