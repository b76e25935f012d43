using Talmevel.Network;
using System;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Factory class for creating FileUploader objects
    /// </summary>
    public class FileUploaderFactory : IFileUploaderFactory
    {
        private IWCFReceiver LocalReceiver { get; }
        private string ReceiverLocation { get; }
        private uint ChunkSize { get; }
        private bool UseSSL { get; }
        private string SendChunkVersion { get; }
        private Shared.IFileManager FileManager { get; }

        /// <summary>
        /// Used to send exceptions from within FileUploader to MonitoredChunkProcessor.
        /// </summary>
        private Action<Exception> OnExceptionFunc { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="localReceiver">null for network upload, otherwise, the local receiver</param>
        /// <param name="receiverLocation">the url of the stream receiver if network upload</param>
        /// <param name="chunkSize">the size of a chunk</param>
        /// <param name="useSSL">whether to use SSL</param>
        /// <param name="sendChunkVersion">the version of the client -> receiver SendChunk protocol to use.</param>
        /// <param name="fileManager">the file manager for accessing files</param>
        /// <param name="onExceptionFunc">A func/method to send exceptions thrown from within the FileUploader
        /// (which could be null upon RecorderService shutdown) to MonitoredChunkProcessor.</param>
        public FileUploaderFactory(string receiverLocation, bool useSSL, uint chunkSize, string sendChunkVersion, Shared.IFileManager fileManager, Action<Exception> onExceptionFunc = null, IWCFReceiver localReceiver = null)
        {
            LocalReceiver = localReceiver;
            ReceiverLocation = receiverLocation;
            // Zero lets each uploader ask the receiver for its chunk size.
            ChunkSize = chunkSize;
            UseSSL = useSSL;
            // Null is allowed here. FileUploader treats it as version "1".
            SendChunkVersion = sendChunkVersion;
            FileManager = fileManager;
            OnExceptionFunc = onExceptionFunc;
        }

        /// <summary>
        /// Creates a new FileUploader
        /// </summary>
        /// <returns>A new FileUploader</returns>
        public IFileUploader CreateFileUploader()
        {
            // Every call creates a new uploader with its own worker thread and connection state.
            return new FileUploader(LocalReceiver, ReceiverLocation, ChunkSize, UseSSL, SendChunkVersion, FileManager, OnExceptionFunc);
        }
    }
}
