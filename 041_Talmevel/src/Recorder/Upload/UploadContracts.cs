namespace Talmevel.Recorder.Upload
{
    using System;
    using System.Threading.Tasks;
    using Talmevel.Common;
    using Talmevel.Shared;
    using Talmevel.Shared.Recording;

    /// <summary>
    /// What happened to a file upload. Success, Failure and Cancelled are the names the event-log uploader reads;
    /// they are the same events.
    /// </summary>
    public enum FileUploadEventType
    {
        Completed,
        Failed,
        Stopped,
        Success = Completed,
        Failure = Failed,
        Cancelled = Stopped,
    }

    /// <summary>
    /// Which uploader a file upload is made for: the upload API (signed URLs into the content store) or the
    /// chunked receiver.
    /// </summary>
    public enum FileUploaderType
    {
        UploadApi,
        Receiver,
    }

    /// <summary>
    /// Why an upload was stopped before it finished.
    /// </summary>
    public enum StopUploadReason
    {
        Unknown,
        SessionNotFound,
        Unauthorized,
        Cancelled,
    }

    /// <summary>
    /// The state of a chunk of a multipart upload.
    /// </summary>
    public enum TalmevelFileUploadChunkState
    {
        /// <summary>
        /// Not put into the content store yet.
        /// </summary>
        NewChunk,

        /// <summary>
        /// In the content store, with its ETag.
        /// </summary>
        Uploaded,
    }

    /// <summary>
    /// One file of a recording being uploaded. ID tells uploads apart; the upload reports what happened to it
    /// through the callback it was made with.
    /// </summary>
    public interface IFileUpload
    {
        string ID { get; }

        FileInfo FileInfo { get; }

        FileUploaderType FileUploaderType { get; }

        /// <summary>
        /// True once the file's length is final (recording of it has ended).
        /// </summary>
        bool Finalized { get; }

        int ChunkCount { get; }

        void FinalizeLength();

        FileUploadState GetCurrentState();

        bool IsFailedUploadRecoverable();

        void FlushLogger();

        void InvokeCallback(FileUploadEventType eventType);
    }

    /// <summary>
    /// Uploads files: StartUpload sets an upload going (once; a second start while it runs does nothing),
    /// StopUpload stops it and completes when it has stopped.
    /// </summary>
    public interface IFileUploader : IDisposable
    {
        void StartUpload(IFileUpload fileUpload);

        Task StopUpload(IFileUpload fileUpload);
    }

    public interface IFileUploaderFactory
    {
        IFileUploader CreateFileUploader();
    }

    /// <summary>
    /// The file, file access and callback every file upload has.
    /// </summary>
    public abstract class BaseFileUpload : IFileUpload
    {
        private readonly Action<IFileUpload, FileUploadEventType> onCallback;

        protected BaseFileUpload(FileInfo fileInfo, IFileManager fileManager, FileUploaderType fileUploaderType, Action<IFileUpload, FileUploadEventType> onCallback)
        {
            this.FileInfo = fileInfo;
            this.FileManager = fileManager;
            this.FileUploaderType = fileUploaderType;
            this.onCallback = onCallback;
        }

        public abstract string ID { get; }

        public FileInfo FileInfo { get; }

        public FileUploaderType FileUploaderType { get; }

        public abstract bool Finalized { get; set; }

        public abstract int ChunkCount { get; }

        protected IFileManager FileManager { get; }

        public abstract void FinalizeLength();

        public abstract FileUploadState GetCurrentState();

        public abstract bool IsFailedUploadRecoverable();

        public virtual void FlushLogger()
        {
        }

        public void InvokeCallback(FileUploadEventType eventType)
        {
            onCallback?.Invoke(this, eventType);
        }
    }

    /// <summary>
    /// An uploader that holds resources (a worker thread, a connection) until disposed.
    /// </summary>
    public abstract class BaseFileUploader : SafeDisposable, IFileUploader
    {
        public abstract void StartUpload(IFileUpload fileUpload);

        public abstract Task StopUpload(IFileUpload fileUpload);
    }

    /// <summary>
    /// A snapshot of an upload, taken to tell whether it is still moving.
    /// </summary>
    public struct FileUploadStuckState
    {
        public FileUploadState State { get; set; }

        public bool Complete { get; set; }

        public bool IsSending { get; set; }

        public bool Finalized { get; set; }

        public ulong FileSizeInBytes { get; set; }

        public int ChunkCount { get; set; }

        public DateTime SnapshotTime { get; set; }
    }
}

namespace Talmevel.Shared.Recording
{
    using System;

    /// <summary>
    /// How far an upload has got: the bytes sent and the bytes the other end confirmed, and what made it fail.
    /// </summary>
    public class FileUploadState
    {
        public ulong BytesSent { get; set; }

        public ulong BytesValidated { get; set; }

        public Exception Fault { get; set; }
    }
}

namespace Talmevel.Media.Upload
{
    /// <summary>
    /// The kinds of upload request, each with its own concurrency and timeout: calls to the upload API, and
    /// transfers of file data to the content store.
    /// </summary>
    public enum UploadRequestType
    {
        API,
        Upload,
    }
}
