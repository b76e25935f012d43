namespace Talmevel.Recorder.Upload
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Talmevel.Network;
    using Talmevel.Shared;
    using Talmevel.Shared.Recording;

    /// <summary>
    /// A file sent in chunks to the server's receiver (FileUploader): its stream descriptor, the receiver's last
    /// answer and the chunks the receiver still wants.
    /// </summary>
    public class FileUpload : BaseFileUpload
    {
        private Exception fault;

        public FileUpload(FileInfo fileInfo, IFileManager fileManager, StreamDescriptor streamDescriptor, Action<IFileUpload, FileUploadEventType> onCallback)
            : base(fileInfo, fileManager, FileUploaderType.Receiver, onCallback)
        {
            this.StreamDescriptor = streamDescriptor;
            this.ChunksToSend = new HashSet<int>();
        }

        public StreamDescriptor StreamDescriptor { get; }

        public override string ID => StreamDescriptor.ID;

        public override bool Finalized
        {
            get { return StreamDescriptor.Finalized; }
            set { StreamDescriptor.Finalized = value; }
        }

        public override int ChunkCount => StreamDescriptor.ChunkCount;

        /// <summary>
        /// The receiver's answer to the last post of the stream.
        /// </summary>
        public StreamPostResponse ReceiverResponse { get; set; }

        /// <summary>
        /// Indexes of the chunks the receiver asked for and that have not been sent yet.
        /// </summary>
        public HashSet<int> ChunksToSend { get; set; }

        public bool HasSendableData => ReceiverResponse != null && ChunksToSend.Any();

        /// <summary>
        /// Set when the local file may differ from what the receiver holds (recording went on into it), so the
        /// receiver's chunks are checked before more are sent.
        /// </summary>
        public bool NeedLocalChunkCheck { get; set; }

        public ulong BytesSent { get; set; }

        public ulong BytesValidated { get; set; }

        public bool Complete { get; set; }

        public bool IsSending { get; set; }

        public bool IsStuck { get; set; }

        public override void FinalizeLength()
        {
            lock (this)
            {
                StreamDescriptor.Length = (ulong)FileManager.GetFileLength(FileInfo.FilePath);
                StreamDescriptor.Finalized = true;
                NeedLocalChunkCheck = true;
            }
        }

        public void SetException(Exception exception)
        {
            fault = exception;
        }

        public override FileUploadState GetCurrentState()
        {
            return new FileUploadState { BytesSent = BytesSent, BytesValidated = BytesValidated, Fault = fault };
        }

        public FileUploadStuckState GetCurrentStuckState()
        {
            lock (this)
            {
                return new FileUploadStuckState
                {
                    State = GetCurrentState(),
                    Complete = Complete,
                    IsSending = IsSending,
                    Finalized = Finalized,
                    FileSizeInBytes = StreamDescriptor.Length,
                    ChunkCount = ChunkCount,
                    SnapshotTime = DateTime.UtcNow
                };
            }
        }

        /// <summary>
        /// The receiver can take the file again from where it is, so a failed upload is tried again.
        /// </summary>
        public override bool IsFailedUploadRecoverable()
        {
            return true;
        }

        /// <summary>
        /// Indexes of the chunks the receiver committed whose data in the local file no longer matches.
        /// </summary>
        public HashSet<int> GetChangedChunks(StreamLocalStatus receiverStatus)
        {
            var changed = new HashSet<int>();
            if (receiverStatus == null || receiverStatus.CommitedChunks == null)
            {
                return changed;
            }

            var helper = new TransferHelper(System.IO.Path.GetDirectoryName(FileInfo.FilePath), System.IO.FileAccess.Read);
            foreach (StreamChunkDescriptor committed in receiverStatus.CommitedChunks.Values)
            {
                if (!helper.ValidateChunk(StreamDescriptor, committed, System.IO.Path.GetFileName(FileInfo.FilePath)))
                {
                    changed.Add(StreamDescriptor.OffsetToChunkIndex(committed.Offset));
                }
            }

            return changed;
        }
    }
}
