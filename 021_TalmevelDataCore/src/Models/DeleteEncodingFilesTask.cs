using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The extended-properties field is subject to the same rule: its initializer is skipped when
    /// the serializer creates the instance.
    /// </summary>
    [DataContract]
    public class DeleteEncodingFilesTask
    {
        [DataMember]
        private DeleteEncodingFilesTaskExtendedProperties extendedProperties = new DeleteEncodingFilesTaskExtendedProperties();

        public DeleteEncodingFilesTaskExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class DeleteEncodingFilesTaskExtendedProperties
        {}
        [DataMember]
        private Int64 _Id;

        /// <summary>
        /// This property represents the id of this DeleteEncodingFilesTask
        /// </summary>
        public Int64 Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [DataMember]
        private Guid _EncodingFileId;

        /// <summary>
        /// This property represents the public id of the encoding file that underlies this deletion task
        /// </summary>
        public Guid EncodingFileId
        {
            get { return _EncodingFileId; }
            set { _EncodingFileId = value; }
        }
    }
}
