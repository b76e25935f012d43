/*
 * Serializable record of a session, delivery and file id together with content store arguments for
 * a delete-encodings operation. Its Obsolete attribute has no error flag, so using it only raises
 * a compiler warning.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    [Obsolete("DeleteEncodingsTaskState is obsolete. Use the DeleteEncodingsTask table instead")]
    [DataContract]
    public class DeleteEncodingsTaskState
    {
        [DataMember]
        public Guid SessionPublicId { get; set; }

        [DataMember]
        public Guid DeliveryPublicId { get; set; }

        [DataMember]
        public Guid FileId { get; set; }

        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }
    }
}
