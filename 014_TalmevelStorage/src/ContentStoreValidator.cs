/*
 * Wraps another content store and delegates each member to it, adding argument checks to a few
 * operations and log events to most operations that change content. Reads, existence checks and
 * enumeration go straight through, while puts time the base call and log object size and
 * throughput from a finally block, so a failed upload is logged too and its exception still
 * propagates. Copy, move and delete pick one of two log events from the boolean the base store
 * returns, and folder copies are refused before delegation when the two paths overlap. Disposing
 * the wrapper disposes the wrapped store.
 */
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Shared.Locations;
using System;
using System.Collections.Generic;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using System.IO;
using System.Linq;

namespace Talmevel.Storage
{
    /// <summary>
    /// This class wraps another instance of IContentStore, checks some method arguments
    /// and logs the operations performed against the wrapped store.
    /// </summary>
    public class ContentStoreValidator<T> : SafeDisposable, IContentStore where T : IContentStore
    {
        /// <summary>
        /// The wrapped store, which this wrapper owns: CleanupDisposableObjects disposes it, so
        /// callers must not keep using it after disposing the wrapper.
        /// </summary>
        public T _baseStore;

        /// <summary>
        /// No null check is made here, so a null store only fails on the first forwarded call.
        /// </summary>
        public ContentStoreValidator(T contentStore)
        {
            this._baseStore = contentStore;
        }

        public string ContentStoreRoot { get { return _baseStore.ContentStoreRoot; } }

        /// <summary>
        /// The setters write straight through to the wrapped store; the wrapper keeps no copy, so
        /// reads and writes through either object agree.
        /// </summary>
        public ContentStoreType ContentStoreType
        {
            get
            {
                return _baseStore.ContentStoreType;
            }
            set
            {
                _baseStore.ContentStoreType = value;
            }
        }

        public bool PreserveCase
        {
            get
            {
                return _baseStore.PreserveCase;
            }
            set
            {
                _baseStore.PreserveCase = value;
            }
        }

        /// <summary>
        /// The GetObject overloads forward without validation or logging; retry behaviour and the
        /// out counters come entirely from the wrapped store.
        /// </summary>
        public Stream GetObject(String objectKey)
        {
            return _baseStore.GetObject(objectKey);
        }

        public Stream GetObjectWithoutRetry(String objectKey)
        {
            return _baseStore.GetObjectWithoutRetry(objectKey);
        }

        public void GetObject(String objectKey, String localPath)
        {
            _baseStore.GetObject(objectKey, localPath);
        }

        public void GetObjectWithoutRetry(String objectKey, String localPath)
        {
            _baseStore.GetObjectWithoutRetry(objectKey, localPath);
        }

        public void GetObject(String objectKey, String localPath, out int failureCount, out int timeFailedAttempts)
        {
            _baseStore.GetObject(objectKey, localPath, out failureCount, out timeFailedAttempts);
        }

        public void PutObject(String objectKey, String localPath)
        {
            var fileSize = (long)0;
            var startTime = DateTime.UtcNow;
            TimeSpan interval;
            var bytesPerSecond = (long)0;

            // Precondition: the local source file must exist before anything is timed or uploaded;
            // otherwise the check fails with a message naming both paths.
            ChkExpect.IsTrue(Win32.FileExists(localPath), "Cannot PutObject into content store. Source object does not exist on disk. Source={0}, destination objectKey={1}", localPath, objectKey);

            try
            {
                try
                {
                    // Attribute filters skip directories, and FirstOrDefault leaves fileSize at 0
                    // when no entry matches.
                    var fileInfo = Win32.GetFileSystemEntries(localPath, "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase, FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary, FileAttributes.Directory).FirstOrDefault();
                    if (fileInfo != null)
                    {
                        fileSize = fileInfo.Win32NativeData.FileSize;
                    }
                }
                catch
                {
                    // Failing to read the size must not block the upload; the size only feeds the
                    // log line, so it falls back to 0.
                    fileSize = 0;
                }

                _baseStore.PutObject(objectKey, localPath);
            }
            finally
            {
                // Runs whether or not the base put threw, so failed uploads are still logged with
                // their elapsed time.
                interval = DateTime.UtcNow - startTime;

                // The guard avoids dividing by zero. Example: 10,485,760 bytes in 2 seconds gives
                // 5,242,880 bytes per second.
                if (fileSize > 0 && interval.TotalSeconds > 0)
                {
                    bytesPerSecond = (long)(fileSize / interval.TotalSeconds);
                }

                // Integer division by 1024 logs whole kilobytes, so the example above logs 10240
                // and 5120, and a file under 1024 bytes logs 0.
                Logger.Log(EventDefinition.ContentStoreValidator_PutObject, ContentStoreType, objectKey, interval, fileSize / 1024, bytesPerSecond / 1024);
            }
        }

        /// <summary>
        /// Both shorter overloads chain into the full overload with nulls and false, so every
        /// stream upload goes through one timed, logged path.
        /// </summary>
        public void PutObject(String objectKey, Stream data)
        {
            PutObject(objectKey, data, null, false);
        }

        public void PutObject(String objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush)
        {
            PutObject(objectKey, data, cacheMaxAge, flush, null, null, null);
        }

        public void PutObject(String objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration = null, TimeSpan? requestTimeout = null, TimeSpan? retryInterval = null)
        {
            var fileSize = (long)0;
            var startTime = DateTime.UtcNow;
            TimeSpan interval;
            var bytesPerSecond = (long)0;

            try
            {
                try
                {
                    // Stream.Length throws on streams that cannot seek; the size then falls back
                    // to 0, and the log shows no size or rate.
                    fileSize = data.Length;
                }
                catch
                {
                    fileSize = 0;
                }

                _baseStore.PutObject(objectKey, data, cacheMaxAge, flush, warningDuration, requestTimeout, retryInterval);
            }
            finally
            {
                interval = DateTime.UtcNow - startTime;
                // Same rate rule as the file overload: no rate is computed when the size is 0 or
                // no time was measured.
                if (fileSize > 0 && interval.TotalSeconds > 0)
                {
                    bytesPerSecond = (long)(fileSize / interval.TotalSeconds);
                }

                Logger.Log(EventDefinition.ContentStoreValidator_PutObject2, ContentStoreType, objectKey, interval, fileSize / 1024, bytesPerSecond / 1024);
            }
        }

        /// <summary>
        /// Existence checks, object info and enumeration forward unchanged and are not logged.
        /// </summary>
        public Boolean FolderExists(String folderKey)
        {
            return _baseStore.FolderExists(folderKey);
        }

        public bool FileExists(string fileKey)
        {
            return _baseStore.FileExists(fileKey);
        }

        public ObjectInfo GetObjectInfo(String objectKey)
        {
            return _baseStore.GetObjectInfo(objectKey);
        }

        public IEnumerable<ObjectInfo> EnumerateSubFolder(String subfolderKey, Boolean recursive, Boolean includeFolderObjects)
        {
            return _baseStore.EnumerateSubFolder(subfolderKey, recursive, includeFolderObjects);
        }

        public IEnumerable<ObjectInfo> EnumerateSubFolder(String subfolderKey, Boolean recursive, Boolean includeFolderObjects, IEnumerable<String> ignorableFolderObjectKeys)
        {
            return _baseStore.EnumerateSubFolder(subfolderKey, recursive, includeFolderObjects, ignorableFolderObjectKeys);
        }

        public Boolean CopyObject(String sourceKey, String targetKey)
        {
            // A false result is logged as the source not existing, and the flag is returned
            // unchanged either way.
            var wasSourceCopied = _baseStore.CopyObject(sourceKey, targetKey);
            if (!wasSourceCopied)
            {
                Logger.Log(EventDefinition.ContentStoreValidator_CopyObject_SourceDidNotExist, ContentStoreType, sourceKey, targetKey);
            }
            else
            {
                Logger.Log(EventDefinition.ContentStoreValidator_CopyObject, ContentStoreType, sourceKey, targetKey);
            }

            return wasSourceCopied;
        }

        public Boolean CopyObjectToOtherContentStore(String sourceKey, String targetKey, IContentStore targetStore)
        {
            // The log records this store's type, not the target store's, even though the object
            // lands in targetStore.
            var wasSourceCopied = _baseStore.CopyObjectToOtherContentStore(sourceKey, targetKey, targetStore);
            if (!wasSourceCopied)
            {
                Logger.Log(EventDefinition.ContentStoreValidator_CopyObject_SourceDidNotExist2, ContentStoreType, sourceKey, targetKey);
            }
            else
            {
                Logger.Log(EventDefinition.ContentStoreValidator_CopyObjectToOtherContentStore, ContentStoreType, sourceKey, targetKey);
            }

            return wasSourceCopied;
        }

        public Boolean DeleteObject(String objectKey)
        {
            // A false result is logged as already deleted rather than as an error, and nothing is
            // thrown.
            var wasObjectDeleted = _baseStore.DeleteObject(objectKey);
            if (!wasObjectDeleted)
            {
                Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_AlreadyDeleted, ContentStoreType, objectKey);
            }
            else
            {
                Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_Deleted, ContentStoreType, objectKey);
            }

            return wasObjectDeleted;
        }

        public Boolean DeleteObject(String objectKey, Boolean deleteAllFileVersions)
        {
            // Logs the same events as the single-argument overload; deleteAllFileVersions is
            // passed through but not recorded.
            var wasObjectDeleted = _baseStore.DeleteObject(objectKey, deleteAllFileVersions);
            if (!wasObjectDeleted)
            {
                Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_AlreadyDeleted, ContentStoreType, objectKey);
            }
            else
            {
                Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_Deleted, ContentStoreType, objectKey);
            }

            return wasObjectDeleted;
        }

        public Boolean MoveObject(String sourceKey, String targetKey)
        {
            // As with copy, false is logged as a missing source and returned as is.
            var wasSourceMoved = _baseStore.MoveObject(sourceKey, targetKey);
            if (!wasSourceMoved)
            {
                Logger.Log(EventDefinition.ContentStoreValidator_MoveObject_SourceDidNotExist2, ContentStoreType, sourceKey, targetKey);
            }
            else
            {
                Logger.Log(EventDefinition.ContentStoreValidator_MoveObject, ContentStoreType, sourceKey, targetKey);
            }

            return wasSourceMoved;
        }

        /// <summary>
        /// Terminology is a bit sloppy in S3's world but I'm following S3 semantics
        /// </summary>
        public Boolean CreateFolder(String folderKey)
        {
            // Creating a folder is forwarded without validation or logging.
            return this._baseStore.CreateFolder(folderKey);
        }

        public Int64 CopyFolder(String sourceFolder, String targetFolder)
        {
            // Both paths are run through ConditionUrlStem so the overlap test compares them in one
            // form rather than as the caller typed them.
            var sourceDirectory = FileLocations.ConditionUrlStem(sourceFolder);
            var targetDirectory = FileLocations.ConditionUrlStem(targetFolder);

            // An ordinal prefix test in both directions rejects equal paths and nested ones. For
            // example, a source of a/b with a target of a/b/c fails, so a copy can never read its
            // own output.
            if (sourceDirectory.StartsWith(targetDirectory, StringComparison.Ordinal) ||
                targetDirectory.StartsWith(sourceDirectory, StringComparison.Ordinal))
            {
                throw new ArgumentException(string.Format("{0} and {1} are not distinct paths!  Specify a scratch target location if you need particular semantics to occur.", sourceFolder, targetFolder));
            }

            // The base store receives the caller's original strings, not the conditioned forms
            // used for the check.
            var changedRecordCount = _baseStore.CopyFolder(sourceFolder, targetFolder);
            Logger.Log(EventDefinition.ContentStoreValidator_CopyFolder, ContentStoreType, changedRecordCount, sourceFolder, targetFolder);

            return changedRecordCount;
        }

        public Int64 DeleteFolder(String folderKey)
        {
            // A null or whitespace key is rejected before the wrapped store is reached, so nothing
            // is deleted for a blank key.
            ChkArg.IsNotNullOrWhiteSpace(folderKey, "folderKey");

            var deletedObjectCount = _baseStore.DeleteFolder(folderKey);
            // The count returned by the base store is logged and returned unchanged.
            Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_ObjectsDeleted, ContentStoreType, deletedObjectCount, folderKey);

            return deletedObjectCount;
        }

        public Int64 DeleteFolder(String folderKey, Boolean deleteAllFileVersions)
        {
            // The same blank-key check applies to the versioned overload.
            ChkArg.IsNotNullOrWhiteSpace(folderKey, "folderKey");

            var deletedObjectCount = _baseStore.DeleteFolder(folderKey, deleteAllFileVersions);
            Logger.Log(EventDefinition.ContentStoreValidator_DeleteObject_ObjectsDeleted, ContentStoreType, deletedObjectCount, folderKey);

            return deletedObjectCount;
        }

        public Int64 MoveFolder(String sourceFolder, String targetFolder)
        {
            // Unlike CopyFolder, moves carry no overlap check, so any such rule rests with the
            // wrapped store.
            var changedRecordCount = _baseStore.MoveFolder(sourceFolder, targetFolder);
            Logger.Log(EventDefinition.ContentStoreValidator_MoveFolder, ContentStoreType, changedRecordCount, sourceFolder, targetFolder);

            return changedRecordCount;
        }

        public String CombineObjects(IEnumerable<String> sourceKeys, String targetKey)
        {
            var newValue = this._baseStore.CombineObjects(sourceKeys, targetKey);
            // Logs the source key sequence, the target key and the string the base store returned.
            Logger.Log(EventDefinition.ContentStoreValidator_CombineObjects, this.ContentStoreType, sourceKeys, targetKey, newValue);
            return newValue;
        }

        #region implementation of SafeDisposable

        /// <summary>
        /// Disposes the wrapped store as part of disposing this wrapper.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            _baseStore.Dispose();
        }

        /// <summary>
        /// Nothing unmanaged is held directly; the wrapped store is released through
        /// CleanupDisposableObjects.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
        }

        #endregion
    }
}
