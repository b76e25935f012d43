namespace Talmevel.Recorder.Upload
{
    using Talmevel.UploadApiClient;
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Inprogress upload which contains a reference to the TalmevelFileUploadWorker and cancellation token source for that worker
    /// </summary>
    internal class InprogressUpload
    {
        /// <summary>
        /// Talmevel File Upload Worker instance for this upload
        /// </summary>
        internal TalmevelFileUploadWorker TalmevelFileUploadWorker { get; }

        /// <summary>
        /// Unique ID for the upload
        /// </summary>
        internal string ID { get; }

        /// <summary>
        /// Cancellation Token used by this upload
        /// </summary>
        internal CancellationToken CancellationToken => this.CancellationTokenSource.Token;

        /// <summary>
        /// Cancellation Token Source used to generate cancellation token
        /// </summary>
        private CancellationTokenSource CancellationTokenSource { get; set; }  = new CancellationTokenSource();

        /// <summary>
        /// Initializes an instance of the InprogressUpload with the provided dependencies.
        /// The upload will attempt uploading progressive file to remote upload API service
        /// </summary>
        public InprogressUpload(TalmevelFileUpload fileUpload, IUploadApiClient uploadApiClient, TalmevelFileUploaderOptions options)
        {
            // The ID is taken before the worker is built, and the uploader's duplicate check is
            // keyed on it.
            this.ID = fileUpload.ID;
            // The worker is given the token, not the source, so only Cancel on this object can
            // stop it.
            this.TalmevelFileUploadWorker = new TalmevelFileUploadWorker(fileUpload, uploadApiClient, options, this.CancellationToken);
        }

        /// <summary>
        /// Cancel the upload
        /// </summary>
        public void Cancel()
        {
            // The lock orders Cancel against disposal. After cleanup the null check makes Cancel
            // do nothing.
            lock(this)
            {
                this.CancellationTokenSource?.Cancel();
            }
        }

        /// <summary>
        /// Dispose any disposable objects in this object that need to be disposed.
        /// After calling this, the cancellation token source is no longer available and cancelling has no effect.
        /// </summary>
        public void CleanupDisposableObjects()
        {
            lock (this)
            {
                // Once disposed, the source is set to null so no later Cancel touches a disposed
                // source.
                this.CancellationTokenSource?.Dispose();
                this.CancellationTokenSource = null;
            }
        }
    }

    /// <summary>
    /// Represents a thing that manages uploading files
    /// </summary>
    public class TalmevelFileUploader : BaseFileUploader
    {
        /// <summary>
        /// The upload api client
        /// </summary>
        private IUploadApiClient UploadApiClient { get; }

        /// <summary>
        /// Options for the uploader
        /// </summary>
        private TalmevelFileUploaderOptions Options { get; }

        /// <summary>
        /// Map of in progress uploads, keyed by file upload ID
        /// </summary>
        private ConcurrentDictionary<string, InprogressUpload> FileUploads { get; } = new ConcurrentDictionary<string, InprogressUpload>();

        /// <summary>
        /// Initialize a new instance of the TalmevelFileUploader class
        /// </summary>
        public TalmevelFileUploader(IUploadApiClient uploadApiClient, TalmevelFileUploaderOptions options)
        {
            // Options are not checked, so null is passed on to every worker.
            this.UploadApiClient = uploadApiClient ?? throw new ArgumentNullException($"{nameof(uploadApiClient)} cannot be null");
            this.Options = options;
        }

        /// <inheritdoc />
        public override void StartUpload(IFileUpload fileUpload)
        {
            // Only TalmevelFileUpload is accepted, because the worker needs its chunk state.
            var talmevelFileUpload = fileUpload as TalmevelFileUpload;
            if (talmevelFileUpload == null)
            {
                throw new ArgumentException($"{nameof(fileUpload)} must be of type {nameof(TalmevelFileUpload)}");
            }

            // The wrapper and its token source are created before the duplicate check, so a losing
            // duplicate must dispose its source.
            var inprogressUpload = new InprogressUpload(talmevelFileUpload, this.UploadApiClient, this.Options);

            // Check to see if an InProgressUpload already exists with same id
            if (this.FileUploads.TryAdd(inprogressUpload.ID, inprogressUpload))
            {
                // If the token is cancelled before Task.Run starts, the delegate never runs and
                // the continuation sees IsCanceled.
                Task.Run(async () =>
                {
                    talmevelFileUpload.Logger.Info("Upload starting");
                    await inprogressUpload.TalmevelFileUploadWorker.RunAsync().ConfigureAwait(false);
                }, inprogressUpload.CancellationToken).ContinueWith((task) =>
                {
                    // The worker is not run in that case, so its Completion would never finish
                    // without this. StopUpload waits on that Completion.
                    if (task.IsCanceled)
                    {
                        //If task is canceled we should communicate this to TalmevelFileUploadWorker completion
                        inprogressUpload.TalmevelFileUploadWorker.Completion.SetCanceled();
                    }

                    // Removing the entry by ID lets StartUpload be called again for the same file
                    // once this worker has finished.
                    if (this.FileUploads.TryRemove(talmevelFileUpload.ID, out _))
                    {
                        // The source is disposed only after removal, so StopUpload cannot find an
                        // entry that is already disposed.
                        inprogressUpload.CleanupDisposableObjects();
                        talmevelFileUpload.Logger.Info("Upload worker cleanup complete");
                    }
                });
            }
            else
            {
                // The existing upload keeps running. Only this unused wrapper's token source is
                // disposed.
                inprogressUpload.CleanupDisposableObjects();
                talmevelFileUpload.Logger.Info("Upload already in progress, start upload will no-op");
            }
        }

        /// <inheritdoc />
        public override async Task StopUpload(IFileUpload fileUpload)
        {
            var talmevelFileUpload = fileUpload as TalmevelFileUpload;
            if (talmevelFileUpload == null)
            {
                throw new ArgumentException($"{nameof(fileUpload)} must be of type {nameof(TalmevelFileUpload)}");
            }

            // If the worker finished between lookup and Cancel, Cancel does nothing once cleanup
            // has nulled the source, and the wait returns the result already set.
            if (this.FileUploads.TryGetValue(fileUpload.ID, out InprogressUpload inprogressUpload))
            {
                // Cancel the worker and wait for it to exit before updating state.
                inprogressUpload.Cancel();
                try
                {
                    // A worker that ends faulted or cancelled throws here. The exception is
                    // logged, not passed on, so stopping always completes.
                    await inprogressUpload.TalmevelFileUploadWorker.Completion.Task.ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    talmevelFileUpload.Logger.Warn(e, "Worker completed with exception");
                }
                talmevelFileUpload.Logger.Info("Upload stopped");
            }
            else
            {
                talmevelFileUpload.Logger.Info("Upload already stopped, stop upload will no-op");
            }
        }

        /// <inheritdoc />
        protected override void CleanupDisposableObjects()
        {
        }

        /// <inheritdoc />
        protected override void CleanupUnmanagedResources()
        {
        }
    }
}
