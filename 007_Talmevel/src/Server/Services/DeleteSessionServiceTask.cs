/*
 * Serializable task holding the public id of a deleted session and the content store arguments for
 * that session. Both values are set only through the constructor; the private setters stop other
 * code from changing them, while the data contract serializer can still fill them when the task is
 * read back.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class DeleteSessionServiceTask : ServiceTask
    {
        public DeleteSessionServiceTask(Guid deletedSessionPublicId, ContentStoreArgumentsWithoutPassword deletedSessionContentStoreArgs)
        {
            this.DeletedSessionPublicId = deletedSessionPublicId;
            this.DeletedSessionContentStoreArgs = deletedSessionContentStoreArgs;
        }

        [DataMember]
        public Guid DeletedSessionPublicId { get; private set; }

        [DataMember]
        public ContentStoreArgumentsWithoutPassword DeletedSessionContentStoreArgs { get; private set; }
    }
}
