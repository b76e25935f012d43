/*
 * Runs one upload end to end over shared state held in the TalmevelFileUpload object: RunAsync
 * loads any saved progress, skips straight to Completed if an earlier run finished, otherwise
 * calls InitiateAsync and then either UploadWholeFileAsync or UploadPartsAsync. UploadPartsAsync
 * loops over UploadChunksAsync batches while the file grows, then completes the multipart upload.
 * Both paths end in CompleteAsync. Every API and content store reply passes through a ThrowOnError
 * overload, so any failure surfaces as an exception that RunAsync turns into exactly one callback
 * event and one Completion result.
 */
namespace Talmevel.Recorder.Upload
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Talmevel.Data.Public.Models.UploadAPI;
    using Talmevel.UploadApiClient;

    /// <summary>
    /// Uploads one file through the upload API. The file is registered with the API (initiate), then either put
    /// into the content store in one request, or, for a multipart upload, put chunk by chunk to the signed URLs
    /// the API hands out, the parts completed, and the API told the upload is complete. A file still being
    /// recorded is uploaded as its chunks fill, until it is finalized. Progress (uploaded chunks and their ETags)
    /// is written beside the file, so an upload that is stopped resumes where it was. Completion finishes when
    /// the worker exits: the upload's callback has then been told Completed, Failed or Stopped.
    /// </summary>
    public class TalmevelFileUploadWorker
    {
        /// <summary>
        /// The most chunks sent per round: each round asks for one set of signed URLs for at most
        /// this many new chunks.
        /// </summary>
        private const int DefaultMultiPartUploadChunkBatchCount = 10;
        /// <summary>
        /// Buffer size handed to UploadPartToContentStoreAsync for reading each part from the file.
        /// </summary>
        private const int DefaultUploadBufferSizeInBytes = 81920;

        private readonly TalmevelFileUpload fileUpload;
        private readonly IUploadApiClient uploadApiClient;
        private readonly CancellationToken cancellationToken;
        private readonly int chunkBatchCount;
        private readonly int uploadBufferSizeInBytes;
        private readonly bool writeUploadStateToDisk;

        public TalmevelFileUploadWorker(TalmevelFileUpload fileUpload, IUploadApiClient uploadApiClient, TalmevelFileUploaderOptions options, CancellationToken cancellationToken)
        {
            this.fileUpload = fileUpload;
            this.uploadApiClient = uploadApiClient;
            this.cancellationToken = cancellationToken;
            // A null options object gives the defaults below; writing progress state to disk is on
            // unless the options turn it off.
            this.chunkBatchCount = options?.MultiPartUploadChunkBatchCount ?? DefaultMultiPartUploadChunkBatchCount;
            this.uploadBufferSizeInBytes = options?.UploadBufferSizeInBytes ?? DefaultUploadBufferSizeInBytes;
            this.writeUploadStateToDisk = options?.WriteUploadStateToDisk ?? true;
        }

        /// <summary>
        /// Set when the worker exits: true when the file was uploaded, false when it failed; cancelled when it
        /// was stopped.
        /// </summary>
        public TaskCompletionSource<bool> Completion { get; } = new TaskCompletionSource<bool>();

        public async Task RunAsync()
        {
            try
            {
                // Loading first lets saved values (Complete, FileID, UseMultiPartUpload,
                // ContentStoreUploadID) skip steps below that an earlier run already did.
                if (writeUploadStateToDisk)
                {
                    await fileUpload.LoadFileUploadStateFromDiskAsync(cancellationToken).ConfigureAwait(false);
                }

                // A file a previous run finished makes no API call at all and goes straight to the
                // Completed callback.
                if (!fileUpload.Complete)
                {
                    await InitiateAsync().ConfigureAwait(false);

                    // The mode is a nullable bool, so only an explicit true takes the multipart
                    // path; InitiateAsync sets it from the API's answer before this point.
                    if (fileUpload.UseMultiPartUpload == true)
                    {
                        await UploadPartsAsync().ConfigureAwait(false);
                    }
                    else
                    {
                        await UploadWholeFileAsync().ConfigureAwait(false);
                    }
                }

                fileUpload.Logger.Info("Upload complete");
                // The callback runs before Completion is set, so code awaiting Completion sees the
                // callback already done.
                fileUpload.InvokeCallback(FileUploadEventType.Completed);
                Completion.TrySetResult(true);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // The filter means only cancellation through this worker's own token counts as
                // Stopped; any other OperationCanceledException falls to the catch below and
                // counts as Failed.
                fileUpload.Logger.Info("Upload stopped");
                fileUpload.InvokeCallback(FileUploadEventType.Stopped);
                Completion.TrySetCanceled();
            }
            catch (Exception e)
            {
                // This also catches UnauthorizedToUploadException and StopUploadException from
                // ThrowOnError. The exception is stored on the upload before the callback, so the
                // callback can read why it failed.
                fileUpload.Logger.Error(e, "Upload failed");
                fileUpload.Exception = e;
                fileUpload.InvokeCallback(FileUploadEventType.Failed);
                Completion.TrySetResult(false);
            }
        }

        /// <summary>
        /// Registers the file with the upload API, unless a saved state says it already is.
        /// </summary>
        private async Task InitiateAsync()
        {
            // Taken first so the size sent with the initiate request is the one used for this run.
            fileUpload.UpdateFileSizeSnapshot();
            // Both values saved by an earlier run mean the file is already registered and its mode
            // known, so nothing is sent.
            if (fileUpload.FileID != Guid.Empty && fileUpload.UseMultiPartUpload.HasValue)
            {
                return;
            }

            if (fileUpload.FileID != Guid.Empty)
            {
                // A saved multipart upload has its content store upload id; the rest re-registers.
                fileUpload.UseMultiPartUpload = fileUpload.ContentStoreUploadID != null ? true : (bool?)null;
                if (fileUpload.UseMultiPartUpload == true)
                {
                    return;
                }
            }

            // A finalized file sends its size and lets the API choose the mode. A file still being
            // recorded sends no size and forces multipart, since a single put needs the whole
            // file.
            InitiateUploadResponse response = await uploadApiClient.InitiateUploadAsync(new InitiateUploadRequest
            {
                SessionID = fileUpload.SessionID,
                FilePath = fileUpload.RelativeFilePathToSessionFolder,
                FinalizedFileSize = fileUpload.Finalized ? fileUpload.FileSizeInBytesSnapshot : (long?)null,
                ClientTime = DateTime.UtcNow,
                ForceMultipartUpload = fileUpload.Finalized ? (bool?)null : true
            }, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
            // Checked before any response field is read, so a rejected initiate leaves the saved
            // FileID and mode untouched.
            ThrowOnError(response, "initiate");

            fileUpload.FileID = response.FileID;
            fileUpload.UseMultiPartUpload = response.UseMultiPartUpload;
            fileUpload.ContentStoreUploadID = response.ContentStoreUploadID;
            // The one SignedUrl field serves the multipart start or the direct put, depending on
            // the mode the API chose.
            if (response.UseMultiPartUpload)
            {
                fileUpload.InitiateUploadSignedUrl = response.SignedUrl;
            }
            else
            {
                fileUpload.DirectUploadSignedUrl = response.SignedUrl;
            }
        }

        /// <summary>
        /// Puts the finalized file into the content store in one request.
        /// </summary>
        private async Task UploadWholeFileAsync()
        {
            // A single put needs the final file, so a growing file waits for
            // ProgressiveUploadCompletionSource, then retakes the snapshot so CompleteAsync
            // reports the final size.
            if (!fileUpload.Finalized)
            {
                await fileUpload.ProgressiveUploadCompletionSource.Task.ConfigureAwait(false);
                fileUpload.UpdateFileSizeSnapshot();
            }

            ContentStoreResponse<WriteToContentStoreResponse> written = await uploadApiClient.WriteToContentStoreAsync(
                fileUpload.DirectUploadSignedUrl, fileUpload.FileInfo.FilePath, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
            ThrowOnError(written, "write to the content store");
            fileUpload.ContentStoreAvailable = true;

            await CompleteAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Puts the file into the content store chunk by chunk, while it grows, and completes the parts once it
        /// is finalized and every chunk is in.
        /// </summary>
        private async Task UploadPartsAsync()
        {
            // A saved content store upload id means a resumed upload, which skips starting the
            // multipart upload and registering it with the API at size zero.
            if (fileUpload.ContentStoreUploadID == null)
            {
                ContentStoreResponse<InitiateMultipartUploadResult> initiated = await uploadApiClient.InitiateMultiPartUploadToContentStoreAsync(
                    fileUpload.InitiateUploadSignedUrl, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
                ThrowOnError(initiated, "start the multipart upload");
                fileUpload.ContentStoreUploadID = initiated.Result.UploadId;

                UpdateUploadResponse registered = await uploadApiClient.UpdateUploadAsync(new UpdateUploadRequest
                {
                    FileID = fileUpload.FileID,
                    UploadID = fileUpload.ContentStoreUploadID,
                    UploadedFileSize = 0
                }, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
                ThrowOnError(registered, "update");
            }

            while (true)
            {
                // Checked every round because the wait below ends on a cancelled delay without
                // throwing.
                cancellationToken.ThrowIfCancellationRequested();
                // Read before reconciling: if the file is finalized in between, this round still
                // sees false and runs once more instead of leaving with chunks not yet listed.
                bool finalized = fileUpload.Finalized;
                fileUpload.ReconcileChunksWithFileOnDisk();

                // Lowest indexes first, capped at the batch count; for example 25 new chunks with
                // a batch count of 10 go up in rounds of 10, 10 and 5.
                List<TalmevelFileUploadChunk> pending = fileUpload.Chunks.Values
                    .Where(chunk => chunk.State == TalmevelFileUploadChunkState.NewChunk)
                    .OrderBy(chunk => chunk.Index)
                    .Take(chunkBatchCount)
                    .ToList();

                if (pending.Any())
                {
                    await UploadChunksAsync(pending).ConfigureAwait(false);
                }
                else if (finalized && fileUpload.AllChunksUploaded)
                {
                    // Leaves only when the file was finalized at the start of the round and no
                    // chunk is left to send.
                    break;
                }
                else
                {
                    // Recording goes on: wait for the next chunk to fill, or for the file to be finalized.
                    await Task.WhenAny(
                        fileUpload.ProgressiveUploadCompletionSource.Task,
                        Task.Delay(fileUpload.GetEstimatedTimeForNewChunk(), cancellationToken)).ConfigureAwait(false);
                }
            }

            // The complete URL is asked for only once every chunk is in the content store.
            SignedUrlsResponse completeUrls = await uploadApiClient.GetSignedUrlAsync(new SignedUrlsRequest
            {
                FileID = fileUpload.FileID,
                UploadID = fileUpload.ContentStoreUploadID,
                ClientTime = DateTime.UtcNow
            }, fileUpload.Logger, cancellationToken, false, true, false).ConfigureAwait(false);
            ThrowOnError(completeUrls, "get the complete URL");
            fileUpload.CompleteUploadSignedUrl = completeUrls.CompleteUploadUrl;

            // The parts list every chunk in index order with the ETag recorded when it was put,
            // which the content store needs to assemble the file.
            var parts = fileUpload.Chunks.Values.OrderBy(chunk => chunk.Index).Select(chunk => new Part((int)chunk.Index, chunk.ETag)).ToList();
            ContentStoreResponse<CompleteMultipartUploadResult> completed = await uploadApiClient.CompleteMultiPartUploadToContentStoreAsync(
                fileUpload.CompleteUploadSignedUrl, new CompleteMultipartUpload(parts), fileUpload.Logger, cancellationToken).ConfigureAwait(false);
            ThrowOnError(completed, "complete the multipart upload");
            fileUpload.ContentStoreAvailable = true;

            await CompleteAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Asks for signed URLs for the whole batch at once, puts the parts one at a time, saves
        /// progress once after the batch, then reports the bytes sent to the API.
        /// </summary>
        private async Task UploadChunksAsync(List<TalmevelFileUploadChunk> chunks)
        {
            var request = new SignedUrlsRequest
            {
                FileID = fileUpload.FileID,
                UploadID = fileUpload.ContentStoreUploadID,
                ClientTime = DateTime.UtcNow
            };
            request.SetChunkIndexes(chunks.Select(chunk => chunk.Index));

            SignedUrlsResponse urls = await uploadApiClient.GetSignedUrlAsync(request, fileUpload.Logger, cancellationToken, false, false, false).ConfigureAwait(false);
            ThrowOnError(urls, "get signed URLs");

            foreach (UploadPartSignedUrl url in urls.UploadPartUrls)
            {
                // First throws if the API returns an index outside the batch, which RunAsync
                // reports as Failed.
                TalmevelFileUploadChunk chunk = chunks.First(c => c.Index == url.Index);
                ContentStoreResponse<UploadMultiPartUploadResult> uploaded = await uploadApiClient.UploadPartToContentStoreAsync(
                    url,
                    fileUpload.FileInfo.FilePath,
                    TalmevelFileUpload.GetFileOffsetForChunk(chunk.Index, fileUpload.ChunkSizeInBytes),
                    chunk.ChunkSizeInBytes,
                    uploadBufferSizeInBytes,
                    fileUpload.Logger,
                    cancellationToken).ConfigureAwait(false);
                ThrowOnError(uploaded, "upload chunk " + chunk.Index);

                // Marking the chunk Uploaded with its ETag drops it from the next round's pending
                // list and puts it in the complete request.
                fileUpload.AddOrUpdateChunk(chunk.Index, TalmevelFileUploadChunkState.Uploaded, url.UploadPartUrl, chunk.ChunkSizeInBytes, uploaded.Result.ETag);
            }

            if (writeUploadStateToDisk)
            {
                await fileUpload.WriteFileUploadStateToDiskAsync(cancellationToken).ConfigureAwait(false);
            }

            // Progress is reported after the state is saved, taking the bytes sent from the
            // upload's current state.
            UpdateUploadResponse progress = await uploadApiClient.UpdateUploadAsync(new UpdateUploadRequest
            {
                FileID = fileUpload.FileID,
                UploadID = fileUpload.ContentStoreUploadID,
                UploadedFileSize = (long)fileUpload.GetCurrentState().BytesSent
            }, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
            ThrowOnError(progress, "update");
        }

        /// <summary>
        /// Tells the upload API the file is in the content store.
        /// </summary>
        private async Task CompleteAsync()
        {
            UpdateUploadResponse response = await uploadApiClient.UpdateUploadAsync(new UpdateUploadRequest
            {
                FileID = fileUpload.FileID,
                UploadID = fileUpload.ContentStoreUploadID,
                FinalizedFileSize = fileUpload.FileSizeInBytesSnapshot,
                UploadedFileSize = fileUpload.FileSizeInBytesSnapshot,
                IsComplete = true
            }, fileUpload.Logger, cancellationToken).ConfigureAwait(false);
            ThrowOnError(response, "complete");

            // Set only after the API accepted completion; saved so a later run stops at the
            // Complete check in RunAsync.
            fileUpload.Complete = true;
            if (writeUploadStateToDisk)
            {
                await fileUpload.WriteFileUploadStateToDiskAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private static void ThrowOnError(UploadAPIResponse response, string step)
        {
            // A null response, or one with no error, passes.
            if (response?.Error == null)
            {
                return;
            }

            string message = string.Format("Upload API {0} failed: {1} {2}", step, response.Error.ErrorCode, response.Error.Message);
            // Error codes are matched to enum names ignoring case. Unauthorized and
            // missing-session errors get their own exception types, and any other code gives
            // InvalidOperationException.
            if (string.Equals(response.Error.ErrorCode, UploadAPIErrorCode.UnauthorizedToUpload.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedToUploadException(message);
            }

            if (string.Equals(response.Error.ErrorCode, UploadAPIErrorCode.SessionNotFound.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                throw new StopUploadException(StopUploadReason.SessionNotFound, message);
            }

            throw new InvalidOperationException(message);
        }

        private static void ThrowOnError<TResult>(ContentStoreResponse<TResult> response, string step)
        {
            // Content store replies are judged by IsSuccess alone, and the error body goes into
            // the message.
            if (!response.IsSuccess)
            {
                throw new InvalidOperationException(string.Format("Content store could not {0}: {1}", step, response.GetErrorJson()));
            }
        }
    }
}
