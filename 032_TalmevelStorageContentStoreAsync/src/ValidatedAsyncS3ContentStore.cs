/*
 * Exposes an AsyncS3ContentStore through the AsyncContentStoreValidator base, and also offers
 * presigned web URLs and cold-storage operations. Every member here passes its arguments unchanged
 * to baseStore, the wrapped store held by the base class, and returns its result, so the S3 store
 * decides behaviour, errors and cancellation. IAsyncColdStorageContentStore defines the
 * cold-storage contract that this wrapper fulfils.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Common.ColdStorage;
using Talmevel.Storage.S3;

namespace Talmevel.Storage.ContentStore.Async
{
    /// <summary>
    /// Validates that the <see cref="AsyncS3ContentStore"/> is configured properly.
    /// </summary>
    public class ValidatedAsyncS3ContentStore : AsyncContentStoreValidator<AsyncS3ContentStore>, IWebAccessibleContentStore,
        IAsyncColdStorageContentStore
    {
        #region Construction

        /// <summary>
        /// The given store becomes baseStore; nothing is checked or copied here.
        /// </summary>
        public ValidatedAsyncS3ContentStore(AsyncS3ContentStore contentStore) : base(contentStore)
        {
        }

        #endregion

        #region Ops

        /// <summary>
        /// Returns the wrapped store itself, so calls made on it go around this wrapper.
        /// </summary>
        public AsyncS3ContentStore BaseStore => baseStore;

        public bool SupportsProvisionedCapacity => baseStore.SupportsProvisionedCapacity;

        /// <summary>
        /// Null optional arguments are passed on as null, so any default access window is chosen by
        /// the wrapped store.
        /// </summary>
        public string GetPresignedUrl(string objectKey, TimeSpan? accessWindow = null, string contentDisposition = null,
            string cacheControl = null) => baseStore.GetPresignedUrl(objectKey, accessWindow, contentDisposition, cacheControl);

        public Task PutObjectToColdStorageAsync(string remoteKey, string localKey, StorageClass storageClass, CancellationToken token) => 
            baseStore.PutObjectToColdStorageAsync(remoteKey, localKey, storageClass, token);

        /// <summary>
        /// daysToRestore and the retrieval tier reach the wrapped store unchanged, with no range
        /// check here.
        /// </summary>
        public Task<ColdStorageRestoreRequestResponse> BeginObjectRestoreFromColdStorage(string objectKey,
            ColdStorageRetrievalTier coldStorageRetrievalTier, int daysToRestore, CancellationToken token) =>
            baseStore.BeginObjectRestoreFromColdStorage(objectKey, coldStorageRetrievalTier, daysToRestore, token);

        public Task<ObjectColdStorageRestorationStatus> GetObjectRestoreStatusAsync(string objectKey, CancellationToken token) => 
            baseStore.GetObjectRestoreStatusAsync(objectKey, token);

        public Task<List<DateTime>> ListProvisionedCapacityExpirationAsync(CancellationToken token) => 
            baseStore.ListProvisionedCapacityExpirationAsync(token);

        /// <summary>
        /// The boolean result is whatever the wrapped store reports for the purchase.
        /// </summary>
        public Task<bool> PurchaseProvisionedCapacityAsync(CancellationToken token) => 
            baseStore.PurchaseProvisionedCapacityAsync(token);

        #endregion
    }

    /// <summary>
    /// A restore is started with BeginObjectRestoreFromColdStorage, and its progress is read with
    /// GetObjectRestoreStatusAsync.
    /// </summary>
    public interface IAsyncColdStorageContentStore
    {
        Task PutObjectToColdStorageAsync(string remoteKey, string localKey, StorageClass storageClass, CancellationToken token);

        Task<ColdStorageRestoreRequestResponse> BeginObjectRestoreFromColdStorage(string objectKey,
            ColdStorageRetrievalTier coldStorageRetrievalTier, int daysToRestore, CancellationToken token);

        Task<ObjectColdStorageRestorationStatus> GetObjectRestoreStatusAsync(string objectKey, CancellationToken token);

        bool SupportsProvisionedCapacity { get; }

        Task<List<DateTime>> ListProvisionedCapacityExpirationAsync(CancellationToken token);

        Task<bool> PurchaseProvisionedCapacityAsync(CancellationToken token);
    }
}
