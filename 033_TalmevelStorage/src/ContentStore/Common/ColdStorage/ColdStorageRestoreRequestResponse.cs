namespace Talmevel.Storage.ContentStore.Common.ColdStorage
{
    using System;

    /// <summary>
    /// Response to a given call to restore an archive object from cold storage
    /// </summary>
    public class ColdStorageRestoreRequestResponse
    {
        /// <summary>
        /// Gets or sets the success or failure reason of restoring an archived object from cold storage
        /// </summary>
        public ColdStorageRestoreRequestResult Result { get; set; }

        /// <summary>
        /// Gets or sets the estimate UTC time retrieval should complete. Will only be set for asynchronous retrievals.
        /// </summary>
        public DateTime? EstimatedRetrievalTime { get; set; }
        
        /// <summary>
        /// Creates a response set to unknown failure
        /// </summary>
        /// <returns>a new <see cref="ColdStorageRestoreRequestResponse"/></returns>
        public static ColdStorageRestoreRequestResponse CreateUnknownFailure()
        {
            // No estimate is given, because a failed request has no retrieval time.
            return new ColdStorageRestoreRequestResponse()
            {
                Result = ColdStorageRestoreRequestResult.UnknownFailure,
                EstimatedRetrievalTime = null
            };
        }
    }
}
