/*
 * Declares the data contracts that DataContractSerializer carries for stream transfer: a post
 * response, a per-chunk validity and size pair, and upload queue counts. It also declares an
 * abstract receiver base that derived classes complete by describing streams, recording validated
 * bytes per descriptor and releasing resources. Explicit Dispose and the finalizer both funnel
 * into one Dispose(bool) override.
 */
namespace Talmevel.Network
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;


    [DataContract]
    public class StreamPostResponse
    {
        [DataMember]
        public StreamPostResponseType ResponseType;

        [DataMember]
        public ulong BytesReceived;

        [DataMember]
        public ulong BytesValidated;

        [DataMember]
        public Uri ReceiverLocationRedirect;

        [DataMember]
        public uint ChunkSize;
        [DataMember]
        public bool SenderNeedsToSynchronizeChunks;
    }

    [DataContract]
    public class ChunkValidationStatus
    {
        public ChunkValidationStatus()
        {
        }

        public ChunkValidationStatus(bool isValid, long chunkSize)
        {
            this.IsValid = isValid;
            this.ChunkSize = chunkSize;
        }

        /// <summary>
        /// With IsRequired set, deserialization fails if the message lacks this member, rather than
        /// defaulting it to false.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsValid { get; set; }

        [DataMember(IsRequired = true)]
        public long ChunkSize { get; set; }
    }


    [DataContract]
    public class UploadQueueMetrics
    {
        [DataMember(IsRequired = true)]
        public int TotalQueueCount;

        [DataMember(IsRequired = true)]
        public int UploadingFromClientCount;

        [DataMember(IsRequired = true)]
        public int ValidatingCount;

        [DataMember(IsRequired = true)]
        public int AwaitingPushToContentStoreCount;

        [DataMember(IsRequired = true)]
        public int TryAgainLaterCount;

        [DataMember(IsRequired = true)]
        public ulong TotalMBAwaitingPushToContentStore;
    }

    public abstract class CDataReceiver : IDisposable
    {
        protected abstract void DescribeObject(IEnumerable<StreamDescriptor> descriptors);
        public abstract void UpdateFileState(StreamDescriptor descriptor, long bytesValidated);
        /// <summary>
        /// Runs only if Dispose was never called, and passes false so the derived class can skip
        /// managed cleanup.
        /// </summary>
        ~CDataReceiver()
        {
            Dispose(false);
        }

        /// <summary>Implemented by Derived Class so as to be able to distinquish between Internal and User calls </summary>
        protected abstract void Dispose(bool bDisposing);

        /// <summary> Must explicitly control when the dispose operation takes place. </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After explicit disposal, this keeps the finalizer from running Dispose(false) a
            // second time on the same object.
            GC.SuppressFinalize(this);
        }
    }
}
