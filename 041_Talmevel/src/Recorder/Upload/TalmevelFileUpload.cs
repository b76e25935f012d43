namespace Talmevel.Recorder.Upload
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using NLog;
    using NLog.Config;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;
    using Talmevel.Data.Public.Models.UploadAPI;
    using Talmevel.Shared;
    using Talmevel.Shared.Recording;
    using Polly;
    using Polly.Retry;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a file that will be uploaded using the Upload API
    /// </summary>
    public class TalmevelFileUpload : BaseFileUpload
    {
        /// <summary>
        /// The maximum number of chunks allowed by Upload API
        /// </summary>
        public const int MaxChunkCount = 10000;

        /// <summary>
        /// The minimum chunk size allowed by Upload API
        /// </summary>
        public const long MinChunkSizeInBytes = 5242880; // 5MB

        /// <summary>
        /// The index of the first chunk. The upload API requires chunks to be indexed starting from 1.
        /// </summary>
        public const int FirstChunkIndex = 1;

        /// <summary>
        /// The number of bits per byte
        /// </summary>
        private const int BitsPerByte = 8;

        /// <summary>
        /// An estimate of the maximum wait time for new chunks to be added during progressive upload.
        /// This is the maximum duration that the upload process will wait without checking for new chunks when the expected time to add the next chunk has passed.
        /// The upload process will wait for max(timeToAddUploadChunk, DefaultProgressiveUploadDelayTimeout)
        /// </summary>
        private static TimeSpan DefaultProgressiveUploadDelayTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The maximum duration each chunk can contain
        /// </summary>
        private static TimeSpan MaxRecordingDuration = TimeSpan.FromHours(24);

        /// <summary>
        /// How long to wait to acquire lock on WriteFileStateSemaphore before giving up on serializing upload state to disk
        /// </summary>
        private static TimeSpan WriteStateFileWaitTime = TimeSpan.FromSeconds(60);

        /// <summary>
        /// The json name of the finalizedOnStart field
        /// </summary>
        private const string UploadStateFinalizedOnStartName = "finalizedOnStart";

        /// <summary>
        /// The json name of the contentStoreAvailable field
        /// </summary>
        private const string UploadStateContentStoreAvailableName = "contentStoreAvailable";

        /// <summary>
        /// The json name of the complete field
        /// </summary>
        private const string UploadStateCompleteName = "complete";

        /// <summary>
        /// The json name of the contentStoreUploadID field
        /// </summary>
        private const string UploadStateContentStoreUploadIDName = "contentStoreUploadID";

        /// <summary>
        /// The json name of the fileID field
        /// </summary>
        private const string UploadstateFileIDName = "fileID";

        /// <summary>
        /// The json name of the uploadedChunks field
        /// </summary>
        private const string UploadStateUploadedChunksName = "uploadedChunks";

        /// <summary>
        /// The json name of the uploadedChunk index field
        /// </summary>
        private const string UploadStateUploadedChunkIndexName = "index";

        /// <summary>
        /// The json name of the uploadedChunk etag field
        /// </summary>
        private const string UploadStateUploadedChunkEtagName = "etag";

        /// <summary>
        /// The json name of the uploadedChunk sizeInBytes field
        /// </summary>
        private const string UploadStateUploadedChunkSizeName = "sizeInBytes";

        /// <summary>
        /// For files finalized on start over this limit, the chunk size will be increased so that the file fits into the maximum chunk count.
        /// </summary>
        private const long MaxFileSizeInBytesForMinChunkSize = 52428800000; // 50GB

        /// <summary>
        /// Amount to increment the chunk size by above the minimum chunk size for files over MaxFileSizeInBytesForMinChunkSize.
        /// This provides consistent chunk sizes for a range of filesizes.
        /// </summary>
        public const long ChunkSizeIncrementInBytes = 1048576; // 1MB

        /// <summary>
        /// The unique ID of this file upload
        /// </summary>
        public override string ID => SessionID + "/" + RelativeFilePathToSessionFolder;

        /// <inheritdoc/>
        public override int ChunkCount => Chunks.Count;

        /// <inheritdoc/>
        public override bool Finalized { get; set; }

        /// <summary>
        /// Whether the file upload was finalized when the file upload state was loaded from disk.
        /// Used to determine whether this file is progressively uploaded after start or if it was finalized when the app started.
        /// This can only be true for file uploads that were loaded from disk after finalizing by a previous upload pass.
        /// </summary>
        public bool FinalizedOnStart { get; set; }

        /// <summary>
        /// The ID of the session that owns this file
        /// </summary>
        public Guid SessionID { get; }

        /// <summary>
        /// The path to this file (including the filename), relative to the session folder
        /// </summary>
        public string RelativeFilePathToSessionFolder { get; }

        /// <summary>
        /// The id of the in progress multipart upload
        /// </summary>
        public string ContentStoreUploadID { get; set; } = null;

        /// <summary>
        /// Signed url to initiate the file upload
        /// </summary>
        public SignedUrl InitiateUploadSignedUrl { get; set; }

        /// <summary>
        /// Signed url to complete the file upload
        /// </summary>
        public SignedUrl CompleteUploadSignedUrl { get; set; }

        /// <summary>
        /// Signed url to abort the file upload
        /// </summary>
        public SignedUrl AbortUploadSignedUrl { get; set; }

        /// <summary>
        /// Signed url to list the parts that have been uploaded successfully
        /// </summary>
        public SignedUrl ListUploadSignedUrl { get; set; }

        /// <summary>
        /// Signed url to upload the file directly to S3
        /// </summary>
        public SignedUrl DirectUploadSignedUrl { get; set; }

        /// <summary>
        /// The bitrate of the encoded values
        /// </summary>
        public int? BitRate { get; }

        /// <summary>
        /// Gets the chunk size in bytes used for this upload.
        /// It is calculated when first needed and stays the same until the upload is reset,
        /// so for progressively uploaded files the chunksize cannot change over the course of the upload
        /// </summary>
        public long ChunkSizeInBytes => this.chunkSizeInBytes.Value;

        /// <summary>
        /// Used to determine whether this file upload should use direct upload or multi part upload
        /// </summary>
        public bool? UseMultiPartUpload { get; set; }

        /// <summary>
        /// The length of this file in bytes when chunking started.
        /// A file's size can change while being recorded during a lecture.
        /// This is the length that file chunking is limited to.
        /// </summary>
        public long FileSizeInBytesSnapshot { get; set; } = 0;

        /// <summary>
        /// A dictionary of chunks, keyed by chunk index
        /// </summary>
        public ConcurrentDictionary<uint, TalmevelFileUploadChunk> Chunks = new ConcurrentDictionary<uint, TalmevelFileUploadChunk>();

        /// <summary>
        /// Whether the file is available in the content store
        /// </summary>
        public bool ContentStoreAvailable { get; set; }

        /// <summary>
        /// Determine if upload has been completed successfully
        /// </summary>
        public bool Complete { get; set; }

        /// <summary>
        /// Represents any exception encountered during the upload
        /// </summary>
        public Exception Exception { private get; set; }

        /// <summary>
        /// The ID of the file registered with the Upload API
        /// </summary>
        public Guid FileID { get; set; } = Guid.Empty;

        /// <summary>
        /// Whether every known chunk has been uploaded for this file
        /// </summary>
        public bool AllChunksUploaded
        {
            // A chunk counts only once its state is Uploaded, so a chunk sent to the content store
            // but not yet confirmed keeps this false.
            get
            {
                //Ensure all chunks have been uploaded to the Content Store and registered with the Upload API. This will prevent progress being marked as complete if all chunks present in memory have been sent to the Upload API but e.g. the last chunk is pending completing there
                var fileChunkCount = GetChunkCount(this.FileSizeInBytesSnapshot, this.ChunkSizeInBytes);
                // The count check matters because the dictionary may hold fewer chunks than the
                // snapshot needs, for example when the last chunk of an unfinalized file has not
                // been added yet. All chunks uploaded with one missing must still read as
                // incomplete.
                return this.Chunks.Count() == fileChunkCount && this.Chunks.All(kvp => kvp.Value.State == TalmevelFileUploadChunkState.Uploaded);
            }
        }

        /// <summary>
        /// TaskCompletionSource for progressive upload.
        /// This will complete if the file upload process exits this worker. The end result depends on the previously set operation.
        /// Disabling this for code coverage as it is not testable until we have a testable way of stopping an upload mid-chunking
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TaskCompletionSource<bool> ProgressiveUploadCompletionSource { get; set; } = new TaskCompletionSource<bool>();

        /// <summary>
        /// Semaphore to prevent simultaneous writes to file upload state file on disk
        /// </summary>
        private SemaphoreSlim WriteFileStateSemaphore { get; } = new SemaphoreSlim(1);

        /// <summary>
        /// Delegate to retry policy for retrying when writing State file on disk throws exception
        /// </summary>
        public AsyncRetryPolicy FileStateIOExceptionRetryPolicy { get; }

        /// <summary>
        /// The logger used for this file upload
        /// </summary>
        public ILogger Logger => this.EnableLogging ? this.LogFactory.GetLogger("Default") : LogFactory.CreateNullLogger();

        /// <summary>
        /// The state file sits next to the media file with ".upload" appended, so each file has
        /// exactly one state file.
        /// </summary>
        private string UploadStateFilePath => FileInfo.FilePath + ".upload";

        /// <summary>
        /// Writes go to this temporary path first and are then copied over the real state file, so
        /// a write cut short leaves the previous state in place.
        /// </summary>
        private string TemporaryUploadStateFilePath => UploadStateFilePath + ".temp";

        private LogFactory LogFactory { get; }

        private bool EnableLogging { get; }

        /// <summary>
        /// Initialize a new instance of the TalmevelFileUpload class
        /// </summary>
        /// <param name="sessionID">The id of the session containing this file</param>
        /// <param name="relativeFilePathToSessionFolder">The filename of the file, should be a recorder "filename" as returned from the API</param>
        /// <param name="fileInfo">Information about the file.</param>
        /// <param name="fileManager">Interface for accessing files.</param>
        /// <param name="bitrate">The bitrate of the encoded values</param>    
        /// <param name="finalized">Whether this file's length is known upfront and not being progressively updated</param>
        /// <param name="fileUploaderType">Type of uploader used</param>
        /// <param name="onCallback">Callback to be invoked on file status update</param>
        /// <param name="enableLogging">Whether or not to log to file</param>
        public TalmevelFileUpload(Guid sessionID, string relativeFilePathToSessionFolder, FileInfo fileInfo, IFileManager fileManager, bool finalized, int? bitrate, FileUploaderType fileUploaderType, Action<IFileUpload, FileUploadEventType> onCallback, bool enableLogging = true) : base(fileInfo, fileManager, fileUploaderType, onCallback)
        {
            this.RelativeFilePathToSessionFolder = relativeFilePathToSessionFolder;
            this.SessionID = sessionID;
            this.Finalized = finalized;
            this.BitRate = bitrate;
            // Reset must run after Finalized is set, because it copies Finalized into
            // FinalizedOnStart and may complete the progressive upload source. It runs before
            // logging is set up, but it is called with false, so it never touches the logger.
            this.Reset(false);
            this.EnableLogging = enableLogging;
            // The log factory must exist before the retry policy callback or any state load or
            // write calls Logger.
            this.LogFactory = this.InitializeLogFactory();

            //This retry policy will retry with a small wait time when the state file read or write operation throws an IO exception unexpectedly. This could happen if two threads somehow try to read and write from the state file concurrently.
            this.FileStateIOExceptionRetryPolicy = Policy.Handle<System.IO.IOException>().WaitAndRetryAsync(new[] { TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2) }, (exception, waitDuration, retryCount, context) =>
            {
                // The policy retries twice, after 1 s and then 2 s. On the third IOException the
                // exception reaches the caller, which catches and logs it.
                this.Logger.Warn(exception, "Wait and Retry on file state IO exception. Wait Duration: {waitDuration} retryCount: {retryCount}", waitDuration, retryCount);
            });
        }

        /// <inheritdoc/>
        public override void FinalizeLength()
        {
            // Finalized is set before the completion source is signalled, so anything woken by the
            // signal already sees the final length.
            this.Finalized = true;
            //Mark this that this upload has been finalized in case it is no longer being progressively uploaded worker
            this.ProgressiveUploadCompletionSource.TrySetResult(true);
        }

        /// <inheritdoc/>
        public override FileUploadState GetCurrentState()
        {
            //Make a copy of chunks to allow use of linq
            var chunks = this.Chunks.Values.ToList();

            //Number of bytes sent is a sum of all the chunks that are commited in the content store
            long bytesSent = 0;

            //Using multi part upload
            if (this.UseMultiPartUpload == true)
            {
                // Only confirmed chunks count toward bytes sent, so a chunk that is still
                // uploading adds nothing to progress.
                bytesSent = chunks.Where(chunk => chunk.State == TalmevelFileUploadChunkState.Uploaded).Sum(chunk => chunk.ChunkSizeInBytes);
            }
            //Using direct upload
            else if (this.ContentStoreAvailable)
            {
                //For direct upload, when we have received confirmation from the UploadAPI that the file has been committed we can consider it successfully sent
                bytesSent = this.FileSizeInBytesSnapshot;
            }

            //Note on validation... we don't have a concept to determine the "validated" count separately. 
            //We consider a file committed after it has been uploaded over to the content store and confirmed by the upload api, this step does the validation.
            return new FileUploadState()
            {
                BytesSent = (ulong)bytesSent,
                BytesValidated = (ulong)bytesSent,
                Fault = this.Exception
            };
        }

        /// <inheritdoc/>
        public override bool IsFailedUploadRecoverable()
        {
            //Failed uploads can always be recreated as new upload; callers can also look for the LiveUploadWaitingException to do smarter things like burst when live upload is started.
            return false;
        }

        /// <inheritdoc/>
        /// We want to flush the logger to ensure we're not losing important diagnostic information if app crashes
        public override void FlushLogger()
        {
            // The async wrapper batches log writes, so entries can wait in memory until this flush
            // runs.
            this.LogFactory.Flush();
        }

        /// <summary>
        /// Scan previously saved chunks and add any missing chunks to the chunk collection.
        /// Any additional chunks that may have been written since state was serialized to disk will be picked up as part of this process
        /// Initializes chunk size, since this can be calculated using the filesize when uploading has started
        /// </summary>
        public void ReconcileChunksWithFileOnDisk()
        {
            // The snapshot must be refreshed before the chunk count is worked out.
            // ChunkSizeInBytes is read on the next line, and if it has not been computed yet it is
            // computed from this snapshot.
            UpdateFileSizeSnapshot();

            //Calculate number of chunks that should be present for this file
            var fileChunkCount = GetChunkCount(this.FileSizeInBytesSnapshot, this.ChunkSizeInBytes);

            //Get a list of chunks we know have already been accessed
            var knownChunkIndexes = Chunks.Select(kvp => kvp.Key).ToList();

            //Create a list of every chunkIndex we expect to exist
            var allChunkIndex = Enumerable.Range(FirstChunkIndex, (int)fileChunkCount).Select(index => (uint)index).ToArray();

            //Create a list of the chunkIndexes we don't currently have and need to add
            var missingChunkIndexes = allChunkIndex.Except(knownChunkIndexes).ToList();

            //The final chunk size of an unfinalized file is unknowable, as the final file length is unknown. Once we know the file length is finalized the final chunk will become the last chunk. Avoid adding an incomplete sized final chunk.
            if (!this.Finalized)
            {
                //Remove the last chunk from the missing chunk list.
                missingChunkIndexes.Remove((uint)fileChunkCount);

                //Also ensure the first chunk isn't missing. This should never happen anyway, as the first chunk is added every time we start recording
                missingChunkIndexes.Remove(FirstChunkIndex);
            }

            //Add missing chunks
            foreach (var missingChunkIndex in missingChunkIndexes)
            {
                //Default chunk size is ChunkSizeInBytes unless this is the last chunk and the remaining file size < ChunkSizeInBytes
                var missingChunkSize = missingChunkIndex != fileChunkCount ? ChunkSizeInBytes : GetContentLengthForChunk(missingChunkIndex, this.FileSizeInBytesSnapshot, this.ChunkSizeInBytes);

                // New chunks have no signed URL. One is filled in later through AddOrUpdateChunk.
                var missingChunk = new TalmevelFileUploadChunk()
                {
                    Index = missingChunkIndex,
                    State = TalmevelFileUploadChunkState.NewChunk,
                    ChunkSizeInBytes = missingChunkSize,
                };

                //Even though we're iterating over a collection of the missing chunkIndexes, the same chunk could get added concurrently. Use AddOrUpdate defensively to prevent errors if this happens
                this.Chunks.AddOrUpdate(missingChunkIndex, missingChunk, (index, existingChunk) => missingChunk);
            }
        }

        /// <summary>
        /// Add or update a chunk in the chunk collection to allow individual chunk+signed url to be updatable without updating backing file
        /// </summary>
        /// <param name="index">Index of the chunk</param>
        /// <param name="chunkState">State of the chunk</param>
        /// <param name="signedUrl">Signed url for the chunk</param>
        /// <param name="chunkSizeInBytes">Size of the chunk</param>
        /// <param name="etag">Etag for the chunk. Should be set based on ContentStore response headers that confirm the chunk has been successfully uploaded</param>
        public void AddOrUpdateChunk(uint index, TalmevelFileUploadChunkState chunkState, SignedUrl signedUrl, long chunkSizeInBytes, string etag = null)
        {
            // Every call builds a fresh chunk, so the previous ETag or URL is lost unless the
            // caller passes it again.
            var chunk = new TalmevelFileUploadChunk
            {
                Index = index,
                State = chunkState,
                SignedUrl = new UploadPartSignedUrl
                {
                    Index = (int)index,
                    UploadPartUrl = signedUrl,
                },
                ChunkSizeInBytes = chunkSizeInBytes,
                ETag = etag,
            };

            //Because the chunk might have already been added we should use add or update rather than update to ensure that the chunk is always added
            this.Chunks.AddOrUpdate(index, chunk, (chunkIndex, existingChunk) => chunk);
        }

        /// <summary>
        /// Update FileSizeInBytesSnapshot
        /// </summary>
        public void UpdateFileSizeSnapshot()
        {
            // The length is read from disk each time. For a file still being recorded, it may be
            // smaller than the final length.
            FileSizeInBytesSnapshot = FileManager.GetFileLength(FileInfo.FilePath);
        }

        /// <summary>
        /// Gets the time required to upload chunk, based on ChunkSize and BitRate
        /// </summary>
        public TimeSpan GetEstimatedTimeForNewChunk()
        {
            // Integer division applies here: with BitRate 1000, BitRate / 8 gives 125, not 125.0.
            // A bitrate of 1 to 7 gives 0 bytes per second, so the division by it yields infinity.
            if (BitRate.HasValue)
            {
                // A null or non-positive bitrate falls back to the one-minute default.
                if (BitRate.Value > 0)
                {
                    // Bitrate is bits per second, so divide by 8 to get bytes per second
                    double bytesPerSecond = BitRate.Value / BitsPerByte;

                    // Time to upload is the time to encode chunksize
                    return TimeSpan.FromSeconds(Math.Ceiling(ChunkSizeInBytes / bytesPerSecond));
                }
            }

            // There is no bitrate available to calculate chunk time, return the default timeout
            return DefaultProgressiveUploadDelayTimeout;
        }

        /// <summary>
        /// Clear cached file upload state and delete upload state file from disk
        /// </summary>
        public void Reset(bool deleteUploadState)
        {
            // Clearing chunks drops every uploaded chunk from memory. Whether the saved state
            // survives depends on deleteUploadState.
            this.Chunks.Clear();
            this.Complete = false;
            this.ContentStoreAvailable = false;
            this.FileID = Guid.Empty;
            this.ContentStoreUploadID = null;
            this.InitiateUploadSignedUrl = null;
            this.CompleteUploadSignedUrl = null;
            this.AbortUploadSignedUrl = null;
            this.ListUploadSignedUrl = null;
            this.DirectUploadSignedUrl = null;
            this.UseMultiPartUpload = null;
            // FinalizedOnStart starts equal to Finalized. A state file loaded later may override
            // it.
            this.FinalizedOnStart = this.Finalized;
            // A new Lazy is created here so the next upload works out its chunk size again from
            // the current snapshot, bitrate and FinalizedOnStart.
            this.chunkSizeInBytes = new Lazy<long>(() => this.GetChunkSizeInBytes());

            //If this file has already been loaded from disk and is finalized, we should count this as a complete progressive upload
            if (Finalized)
            {
                // TrySetResult does nothing if the source has already completed. Reset does not
                // replace the source, so a completed source stays completed.
                ProgressiveUploadCompletionSource.TrySetResult(true);
            }

            if (deleteUploadState)
            {
                // The state file is deleted only when asked. The constructor passes false so
                // existing state can still be loaded.
                this.DeleteUploadState();
            }
        }

        /// <summary>
        /// Delete serialized upload state
        /// </summary>
        public void DeleteUploadState()
        {
            // Failing to delete is only logged and never thrown, so Reset and a failed load always
            // carry on.
            try
            {
                var loggedStateDeleted = false;

                //Check if there's a state file on disk and delete if found
                var uploadStateFilePath = UploadStateFilePath;
                // The main and temporary files are checked separately, because a write that stops
                // partway can leave only one of them.
                if (FileManager.FileExists(uploadStateFilePath))
                {
                    FileManager.Delete(uploadStateFilePath);
                    loggedStateDeleted = true;
                }

                //Check if there's a temporary state file on disk and delete if found
                var tempUploadStateFilePath = TemporaryUploadStateFilePath;
                if (FileManager.FileExists(tempUploadStateFilePath))
                {
                    FileManager.Delete(tempUploadStateFilePath);
                    loggedStateDeleted = true;
                }

                //Log that the state was deleted if either state file was deleted
                if (loggedStateDeleted)
                {
                    this.Logger.Info("Upload state removed from disk");
                }
            }
            catch (Exception ex)
            {
                this.Logger.Warn(ex, "Failed to remove upload state from disk");
            }
        }

        /// <summary>
        /// Calculate the content length for a given chunk index
        /// </summary>
        /// <param name="chunkIndex">The index of the chunk</param>
        /// <param name="fileSizeInBytes">The size of the file in bytes</param>
        /// <param name="chunkSizeInBytes">The size of the chunk in bytes</param>
        /// <returns>The size of the chunk in bytes</returns>
        public static long GetContentLengthForChunk(uint chunkIndex, long fileSizeInBytes, long chunkSizeInBytes)
        {
            //Default to chunkSizeInBytes
            var contentLengthInBytes = chunkSizeInBytes;

            //The last chunk could be smaller than chunkSizeInBytes since the file can be any length
            if (chunkIndex == GetChunkCount(fileSizeInBytes, chunkSizeInBytes))
            {
                //Make sure this is accurate in case the file has been extended while uploading, or the chunkSizeInBytes changed
                contentLengthInBytes = fileSizeInBytes - GetFileOffsetForChunk(chunkIndex, chunkSizeInBytes);
            }

            // Example with 5 MB chunks (5242880 bytes) and a 12582912 byte file: the count is 3,
            // and chunk 3 starts at offset 10485760 with length 2097152.
            return contentLengthInBytes;
        }

        /// <summary>
        /// Get the number of chunks required to upload this file safely
        /// </summary>
        /// <param name="fileSizeInBytes">The size of the file in bytes</param>
        /// <param name="chunkSizeInBytes">The size of the chunk in bytes</param>
        /// <returns>The number of chunks required to upload this file</returns>
        public static long GetChunkCount(long fileSizeInBytes, long chunkSizeInBytes)
        {
            //Determine the number of file chunks based on how many times chunkSizeInBytes can fit into fileSizeInBytes, rounding up
            var chunkCount = fileSizeInBytes / chunkSizeInBytes;
            // Example: 10485760 / 5242880 is exactly 2 chunks, while 10485761 bytes rounds up to
            // 3. A zero-length file gives 0 chunks. A zero chunk size throws
            // DivideByZeroException.
            if (fileSizeInBytes % chunkSizeInBytes != 0)
            {
                chunkCount++;
            }

            // Because the count is rounded up, the last chunk may be shorter than the chunk size,
            // but never empty.
            return chunkCount;
        }

        /// <summary>
        /// Gets the file offset (byte starting position) for a given chunk index
        /// </summary>
        /// <param name="chunkIndex">The index of the chunk</param>
        /// <param name="chunkSizeInBytes">The size of the chunk in bytes</param>
        /// <returns>The file offset of this chunk</returns>
        public static long GetFileOffsetForChunk(uint chunkIndex, long chunkSizeInBytes)
        {
            // Chunk indexes start at 1, so chunk 1 is at offset 0. The arithmetic is done on uint
            // first, so an index of 0 wraps around instead of going negative.
            return (chunkIndex - FirstChunkIndex) * chunkSizeInBytes;
        }

        /// <summary>
        /// Gets the file name for the log associated with this file upload
        /// </summary>
        /// <param name="fileInfo">Information about the file</param>
        /// <returns>Name associated with the log for this file upload</returns>
        public static string GetUploadLogName(FileInfo fileInfo)
        {
            // This must match the FileName used by the log target in InitializeLogFactory.
            return fileInfo.FilePath + ".log";
        }

        /// <summary>
        /// Loads upload state if it was previously saved to disk
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        public async Task LoadFileUploadStateFromDiskAsync(CancellationToken cancellationToken)
        {
            // This logs to the file's own log, next to the state file being read.
            this.Logger.Info("Start loading file state from disk");
            // The state file path is read once so that the existence check and the open use the
            // same path.
            var uploadStateFilePath = this.UploadStateFilePath;
            try
            {
                // If there is no state file, the values set by Reset are kept.
                if (FileManager.FileExists(uploadStateFilePath))
                {
                    //Read file with FileShareMode ReadWrite, set AsynchronousIO for FileStream and run inside retry policy to handle IO Exceptions in case write thread is modifying the file simultaneously
                    JObject uploadState = null;
                    // FileShare.ReadWrite lets the read proceed while a writer holds the file. An
                    // IOException is retried by the policy.
                    await FileStateIOExceptionRetryPolicy.ExecuteAsync(async () =>
                    {
                        using (var fileStream = FileManager.GetFileStream(uploadStateFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite, System.IO.FileOptions.Asynchronous))
                        using (var sr = new System.IO.StreamReader(fileStream))
                        using (var jsonTextReader = new JsonTextReader(sr))
                        {
                            // A cancellation here passes through the catch below, so the state
                            // file is not deleted just because the load was cancelled.
                            uploadState = await JObject.LoadAsync(jsonTextReader, cancellationToken).ConfigureAwait(false);
                        }
                    }).ConfigureAwait(false);

                    // Nothing is loaded unless all four required fields are present and have the
                    // right types. If any is wrong, the state file is silently ignored, not
                    // deleted.
                    if (uploadState != null)
                    {
                        //Only load properties that were not set from Reset during object creation
                        var finalizedOnStartJToken = uploadState[UploadStateFinalizedOnStartName];
                        var contentStoreAvailableJToken = uploadState[UploadStateContentStoreAvailableName];
                        var completeJToken = uploadState[UploadStateCompleteName];
                        var contentStoreUploadIDJToken = uploadState[UploadStateContentStoreUploadIDName];
                        // fileID is optional. If it is missing or not a string, FileID becomes
                        // Guid.Empty.
                        var fileIDJToken = uploadState[UploadstateFileIDName];

                        // contentStoreUploadID may be JSON null, which is the value written when
                        // no multipart upload has started.
                        if (finalizedOnStartJToken != null && finalizedOnStartJToken.Type == JTokenType.Boolean &&
                            contentStoreAvailableJToken != null && contentStoreAvailableJToken.Type == JTokenType.Boolean &&
                            completeJToken != null && completeJToken.Type == JTokenType.Boolean &&
                            contentStoreUploadIDJToken != null && (contentStoreUploadIDJToken.Type == JTokenType.String || contentStoreUploadIDJToken.Type == JTokenType.Null))
                        {
                            //Load re-usable properties
                            this.FinalizedOnStart = finalizedOnStartJToken.Value<bool>();
                            this.ContentStoreAvailable = contentStoreAvailableJToken.Value<bool>();
                            this.Complete = completeJToken.Value<bool>();
                            this.ContentStoreUploadID = contentStoreUploadIDJToken.Type == JTokenType.String ? contentStoreUploadIDJToken.Value<string>() : null;
                            // A fileID string that is not a valid GUID throws here. The catch
                            // below then deletes the state file.
                            this.FileID = fileIDJToken != null && fileIDJToken.Type == JTokenType.String ? new Guid(fileIDJToken.Value<string>()) : Guid.Empty;

                            // uploadedChunks is written only when at least one chunk is uploaded,
                            // so it is often missing.
                            var uploadedChunks = uploadState[UploadStateUploadedChunksName];

                            //Load uploaded chunks
                            if (uploadedChunks != null)
                            {
                                // Each chunk entry is checked on its own, and entries with a wrong
                                // type are skipped without any log.
                                foreach (var chunkToken in uploadedChunks)
                                {
                                    var indexJToken = chunkToken[UploadStateUploadedChunkIndexName];
                                    var etagJToken = chunkToken[UploadStateUploadedChunkEtagName];
                                    var sizeInBytesJToken = chunkToken[UploadStateUploadedChunkSizeName];

                                    // The chunk index and size are checked only for being
                                    // integers. An out-of-range value throws in Value<T> and the
                                    // whole state is then discarded.
                                    if (indexJToken != null && indexJToken.Type == JTokenType.Integer &&
                                        etagJToken != null && etagJToken.Type == JTokenType.String &&
                                        sizeInBytesJToken != null && sizeInBytesJToken.Type == JTokenType.Integer)
                                    {
                                        // Restored chunks have no signed URL, and they are marked
                                        // Uploaded with their saved ETag.
                                        this.AddOrUpdateChunk(indexJToken.Value<uint>(), TalmevelFileUploadChunkState.Uploaded, null, sizeInBytesJToken.Value<long>(), etagJToken.Value<string>());
                                    }
                                }
                            }

                            // This line is reached only when the required fields were valid.
                            this.Logger.Info("Loading file state from disk complete");
                        }
                    }
                }
                else
                {
                    // A missing state file is normal before the first chunk has uploaded.
                    this.Logger.Info("Upload state file does not exist");
                }
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                // Any failure other than cancellation discards both state files, so the next run
                // starts from an empty state.
                this.Logger.Warn(ex, "Failed to load state from disk");

                //If loading failed, remove state file to fix possibly corrupt state
                this.DeleteUploadState();
            }
        }

        /// <summary>
        /// Asynchronously writes JObject representing current upload state to disk.
        /// Acquire writeFileStateSemaphore to prevent simultaneous writes with file upload worker to ensure no state corruption.
        /// Writes to temporary file first, then does File.Copy to ensure process could die midway and state file won't be corrupted.
        /// Note that there will be no state file until first chunked is uploaded and written to disk.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        public async Task WriteFileUploadStateToDiskAsync(CancellationToken cancellationToken)
        {
            // This runs outside the semaphore, so concurrent callers each log it.
            this.Logger.Info("Start serializing upload state to disk");
            // The temporary path is read once so that the delete, create and copy all use the same
            // file.
            var tempUploadStateFilePath = TemporaryUploadStateFilePath;
            try
            {
                // The semaphore is taken inside the retry, so every attempt takes and releases it
                // again and no retry ever waits on itself.
                await FileStateIOExceptionRetryPolicy.ExecuteAsync(async () =>
                {
                    //Acquire lock for WriteFileStateSemaphore waiting for write timeout value so there's no simultaneous writes to file upload state with file upload worker
                    if (await WriteFileStateSemaphore.WaitAsync(WriteStateFileWaitTime, cancellationToken).ConfigureAwait(false))
                    {
                        // From here on the semaphore is held. The finally block releases it even
                        // if the write fails or is cancelled.
                        try
                        {
                            //Remove any existing temporary file in case a previous write operation failed before committing the file to disk
                            FileManager.Delete(tempUploadStateFilePath);

                            //Write reusable properties at top level json
                            JObject fileUploadJson = new JObject();
                            // These field names must match the ones the loader reads. A renamed
                            // field makes saved state load as invalid.
                            fileUploadJson.Add(UploadStateFinalizedOnStartName, FinalizedOnStart);
                            fileUploadJson.Add(UploadStateContentStoreAvailableName, ContentStoreAvailable);
                            fileUploadJson.Add(UploadStateCompleteName, Complete);
                            fileUploadJson.Add(UploadStateContentStoreUploadIDName, ContentStoreUploadID);
                            // A Guid is stored as its string form, and the loader parses it back
                            // from a string.
                            fileUploadJson.Add(UploadstateFileIDName, FileID);

                            //Write uploaded chunks in a nested json
                            var results = new JArray();
                            // Only Uploaded chunks are saved. Chunks still in progress are rebuilt
                            // as new chunks from the file size.
                            foreach (var chunk in Chunks.Select(kvp => kvp.Value).Where(c => c.State == TalmevelFileUploadChunkState.Uploaded))
                            {
                                JObject result = new JObject();
                                result.Add(UploadStateUploadedChunkIndexName, chunk.Index);
                                result.Add(UploadStateUploadedChunkEtagName, chunk.ETag);
                                result.Add(UploadStateUploadedChunkSizeName, chunk.ChunkSizeInBytes);
                                results.Add(result);
                            }

                            //Only commit uploadedChunks to json if there are actually chunks to commit
                            if (results.Any())
                            {
                                // The loader treats a missing uploadedChunks field as no chunks.
                                fileUploadJson.Add(UploadStateUploadedChunksName, results);
                            }

                            //Write json to file. Use createNew filemode to use a temp file and File.Copy once the write is complete to prevent partial data in file upload state on process kill, use IO async param to await on write
                            using (var fileStream = FileManager.GetFileStream(tempUploadStateFilePath, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write, System.IO.FileShare.None, System.IO.FileOptions.Asynchronous))
                            using (var sw = new System.IO.StreamWriter(fileStream))
                            using (var jsonTextWriter = new JsonTextWriter(sw))
                            {
                                // CreateNew fails if the temporary file still exists. That is why
                                // it is deleted first.
                                await fileUploadJson.WriteToAsync(jsonTextWriter, cancellationToken).ConfigureAwait(false);
                            }

                            //Copy temporary file to state file replacing existing one.
                            FileManager.Copy(tempUploadStateFilePath, UploadStateFilePath, true);

                            //Delete temporary file, because FileManager.FileCopy is passthrough to System.IO.File.Copy which doesn't attempt to delete source file.
                            //This will cause temp file to pile up across app launches since we were using createNew filemode above.
                            FileManager.Delete(tempUploadStateFilePath);
                            // Logged only once the copy and cleanup have both succeeded.
                            this.Logger.Info("Serializing upload state to disk complete");
                        }
                        finally
                        {
                            // Releasing in finally keeps a failed write from blocking later writes
                            // for the 60 s wait.
                            WriteFileStateSemaphore.Release();
                        }
                    }
                    else
                    {
                        // A timeout skips this write without retrying. The state on disk stays as
                        // it was until the next write.
                        this.Logger.Warn("Upload state not serialized to disk - lock not acquired");
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                // A write failure is only logged. In-memory state is unchanged, and the previous
                // state file is left as the copy went.
                this.Logger.Warn(ex, "Failed to write upload state to disk");
            }
        }

        /// <summary>
        /// Get the chunk size the upload should use. This is based on the filesize for files finalized on start and the bitrate and MaxRecordingDuration for progressively uploaded files.
        /// Since only the first chunk needs to be a minimum of 5MB, subsequent chunks can be any larger size as long as it is the same for all chunks and the final chunk can be any size. 
        /// For files finalized on start the minimum chunk size is used up to 50GB. Above this the chunk size is increased in 1MB increments until the file fits into 10,000 chunks.
        /// For progressive uploads we cannot safely know the final file size in advance, so we choose the smallest chunk size that will fit a recording of MaxRecordingDuration at the bitrate into 10,000 chunks, but never less than the minimum chunk size.
        /// </summary>
        private long GetChunkSizeInBytes()
        {
            //Default to the existing behaviour which is to set the chunk size to the min chunk size for non progressive uploads
            var chunkSizeInBytes = MinChunkSizeInBytes;

            //Finalized files can be uploaded in the configured min 5MB chunk size up to 50GB, but above this we need larger chunks
            if (this.FinalizedOnStart)
            {
                //Above 50GB we need to increase the chunk size to allow it to fit into the 10,000 chunks limit
                if (this.FileSizeInBytesSnapshot > MaxFileSizeInBytesForMinChunkSize)
                {
                    //Calculate the next chunk size increment that will fit into 10,000 chunks
                    var nextChunkSizeIncrement = (long)Math.Ceiling((this.FileSizeInBytesSnapshot / 10000d - MinChunkSizeInBytes) / ChunkSizeIncrementInBytes);
                    // Example with a 60 GB file (64424509440 bytes): 6442450.944 per chunk, minus
                    // 5242880, is 1199570.944. Divided by 1048576 and rounded up this is 2, giving
                    // 7340032 bytes, and 8777 chunks, which is within 10000.
                    chunkSizeInBytes = MinChunkSizeInBytes + (nextChunkSizeIncrement * ChunkSizeIncrementInBytes);
                }
            }
            else
            {
                // A progressive upload with no positive bitrate keeps the 5 MB minimum, with no
                // cap on recording length.
                if (this.BitRate.HasValue)
                {
                    if (this.BitRate.Value > 0)
                    {
                        // Determine the byte rate
                        var bytesPerSecond = (int)Math.Ceiling(this.BitRate.Value / 8d);

                        //Calculate the chunk size based on bytes needed per recording seconds devided by chunk count. This will give the smallest safe chunk size for a recording of length MaxRecordingDuration, ignoring 5MB minimum chunk size requirement.
                        //Rounding the chunk size up is important to ensure we use the smallest safe chunk size.
                        chunkSizeInBytes = (long)Math.Ceiling(bytesPerSecond * (long)MaxRecordingDuration.TotalSeconds / 10000d);

                        //Ensure the chunk size is never below the 5MB minimum
                        if (chunkSizeInBytes < MinChunkSizeInBytes)
                        {
                            // Example at 5 Mbit/s: 625000 B/s × 86400 s / 10000 gives 5400000.
                            // That is above 5242880, so it is kept.
                            chunkSizeInBytes = MinChunkSizeInBytes;
                        }
                    }
                }
            }

            // This value is fixed by the Lazy until the next Reset, so the snapshot and
            // FinalizedOnStart at first access decide it.
            return chunkSizeInBytes;
        }

        /// <summary>
        /// Creates the log factory that writes the log of this file upload next to the file
        /// </summary>
        /// <returns>The log factory for this file upload</returns>
        private LogFactory InitializeLogFactory()
        {
            // The log is hidden and sits next to the media file. Once it passes 1 MB it is
            // archived, and only one archive is kept.
            var fileTarget = new FileTarget
            {
                Name = "DefaultLogger",
                Layout = Layout.FromString("${longdate}|${level:uppercase=true}|${message} ${exception:format=tostring}"),
                FileAttributes = Win32FileAttributes.Hidden,
                FileName = this.FileInfo.FilePath + ".log",
                KeepFileOpen = false,
                ArchiveFileName = this.FileInfo.FilePath + ".{#}.log",
                ArchiveAboveSize = ChunkSizeIncrementInBytes,
                ArchiveNumbering = ArchiveNumberingMode.Sequence,
                MaxArchiveFiles = 1,
                AutoFlush = true,
            };

            // Writes are batched up to 10 entries, with 10 s sleeps, so FlushLogger is needed to
            // save recent entries.
            var asyncTarget = new AsyncTargetWrapper("AsyncFileTarget", fileTarget)
            {
                TimeToSleepBetweenBatches = (int)TimeSpan.FromSeconds(10).TotalMilliseconds,
                BatchSize = 10,
            };

            var config = new LoggingConfiguration();
            config.AddTarget(asyncTarget);
            // The rule sends every logger name and level to this file. Logger uses the name
            // "Default".
            config.AddRuleForAllLevels(asyncTarget, "*");
            return new LogFactory(config);
        }

        /// <summary>
        /// The chunk size this upload was started with. It is calculated lazily when first needed and recreated on Reset,
        /// so that it stays the same for the duration of a given upload.
        /// </summary>
        private Lazy<long> chunkSizeInBytes;
    }
}
