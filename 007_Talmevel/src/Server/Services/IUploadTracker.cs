/*
 * Declares a WCF contract built around StreamDescriptor values: register descriptors in bulk,
 * report a verified byte count for one file, fetch one descriptor by object ID and string id, and
 * get content store arguments for a descriptor.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Talmevel.Data;
using Talmevel.Network;
using Talmevel.Log;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    [ServiceContract()]
    public interface IUploadTracker
    {

        [OperationContract()]
        void DescribeObject(IEnumerable<StreamDescriptor> descriptors);

        [OperationContract()]
        void UpdateFileState(StreamDescriptor fileDescriptor, long bytesVerified);

        [OperationContract()]
        StreamDescriptor GetStreamDescriptor(Guid objectID, string streamDescriptorId);

        [OperationContract()]
        ContentStoreArgumentsWithoutPassword GetContentStore(StreamDescriptor descriptor);
    }
}
