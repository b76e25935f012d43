/*
 * Creates Talmevel file uploaders that all receive the same upload API client and the same options
 * instance given to the factory's constructor.
 */
using System;
using Talmevel.UploadApiClient;

namespace Talmevel.Recorder.Upload
{
    public class TalmevelFileUploaderFactory : IFileUploaderFactory
    {
        private IUploadApiClient UploadApiClient { get; }

        private TalmevelFileUploaderOptions Options { get; set; }

        public TalmevelFileUploaderFactory(IUploadApiClient uploadApiClient, TalmevelFileUploaderOptions options)
        {
            this.UploadApiClient = uploadApiClient;
            Options = options;
        }

        public IFileUploader CreateFileUploader()
        {
            // Each call builds a new uploader, but the options object is passed by reference, so
            // later changes to its properties reach uploaders created afterwards.
            return new TalmevelFileUploader(this.UploadApiClient, Options);
        }
    }
    
    /// <summary>
    /// Every setting is nullable, so any can be left unset.
    /// </summary>
    public class TalmevelFileUploaderOptions
    {
        public int? UploadBufferSizeInBytes { get; set; }

        public int? MultiPartUploadChunkBatchCount { get; set; }

        public bool? WriteUploadStateToDisk { get; set; }

        public TimeSpan? RetryWaitPeriod { get; set; }

        public int? UploadCountToCircuitBreak { get; set; }
        
        public TimeSpan? UploadCircuitBreakerPeriod { get; set; }
    }
}
