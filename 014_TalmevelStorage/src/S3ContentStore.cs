namespace Talmevel.Storage
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Amazon.Runtime;
    using Amazon.S3;
    using Amazon.S3.Model;
    using Amazon.S3.Transfer;
    using Amazon.S3.Util;
    using Talmevel.Cloud.Common.Aws;
    using Talmevel.Common;
    using Talmevel.Common.Helpers;
    using Talmevel.LoggerLib;
    using EventDefinition = Talmevel.LoggerLib.EventDefinition;
    using Talmevel.Log.Application;
    using Talmevel.Settings;
    using Talmevel.Shared.Locations;
    using Talmevel.Storage.ContentStore.Async;
    using Talmevel.Storage.ContentStore.Common;
    using Talmevel.Storage.S3;
    using Talmevel.Storage.Scratch;

    public class S3ContentStore :
        SafeDisposable,
        IContentStore,
        IWebAccessibleContentStore
    {
        /// <summary>
        /// Cache lifetime sent on public Web and Downloads objects.
        /// </summary>
        public static readonly TimeSpan PublicMaxAge = TimeSpan.FromDays(2);
        public static readonly TimeSpan DefaultAccessWindow = TimeSpan.FromMinutes(5);
        public static readonly int AttemptCount = 5;
        static private readonly TimeSpan RetrySleepInterval = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Size threshold in bytes. Objects at or above it are copied with multipart copy.
        /// </summary>
        private const long MinSizeToDoMultipartCopy = 41943040;

        private AmazonS3Client s3Client = null;
        private S3CannedACL acl = S3CannedACL.Private;

        private ContentStoreArguments contentStoreArguments;
        private ContentStoreType contentStoreType;

        /// <summary>
        /// Worked out again from the arguments and the current ContentStoreType on every read.
        /// Changing the type therefore switches both the bucket and the root.
        /// </summary>
        public string BucketName
        {
            get
            {
                string bucketName;
                string contentStoreRoot;

                SplitContentStoreArgumentsPath(this.contentStoreArguments, out bucketName, out contentStoreRoot);

                return bucketName;
            }
        }

        public string ContentStoreRoot
        {
            get
            {
                string bucketName;
                string contentStoreRoot;

                SplitContentStoreArgumentsPath(this.contentStoreArguments, out bucketName, out contentStoreRoot);

                return contentStoreRoot;
            }
        }

        public WebHeaderCollection AdditionalHeaders { get; private set; }

        /// <summary>
        /// The store type picks both the ACL and the configured path used for the bucket and root.
        /// Web and Downloads are public-read, with a Cache-Control max-age of PublicMaxAge, 172800
        /// seconds.
        /// </summary>
        public ContentStoreType ContentStoreType
        {
            get { return this.contentStoreType; }
            set
            {
                this.contentStoreType = value;
                switch (value)
                {
                    case ContentStoreType.Web:
                        this.acl = S3CannedACL.PublicRead;
                        // 2 days is 172800 seconds. The header is added to the shared collection
                        // that PutObject and CreateFolder send.
                        this.AdditionalHeaders.Add(HttpRequestHeader.CacheControl, string.Format("max-age={0}", (long)PublicMaxAge.TotalSeconds));
                        break;
                    case ContentStoreType.Data:
                        this.acl = S3CannedACL.Private;
                        break;
                    case ContentStoreType.Log:
                        this.acl = S3CannedACL.Private;
                        break;
                    case ContentStoreType.Downloads:
                        this.acl = S3CannedACL.PublicRead;
                        this.AdditionalHeaders.Add(HttpRequestHeader.CacheControl, string.Format("max-age={0}", (long)PublicMaxAge.TotalSeconds));
                        break;
                    case ContentStoreType.Archive:
                        this.acl = S3CannedACL.Private;
                        break;
                    default:
                        throw new NotSupportedException("Unsupported ContentStoreType");
                }
            }
        }

        public bool IsRemote
        {
            get { return true; }
        }

        public bool PreserveCase { get; set; }

        /// <summary>
        /// Used only by EnumerateSubFolder. The other operations use the static AttemptCount and
        /// RetrySleepInterval.
        /// </summary>
        public int S3ContentStoreAttemptCount { get; private set; } = 5;

        public TimeSpan S3ContentStoreRetrySleepInterval { get; private set; } = TimeSpan.FromSeconds(1);

        #region IContentStore Members

        public S3ContentStore(ContentStoreArguments contentStoreArguments)
        {
            this.contentStoreArguments = contentStoreArguments;
            this.s3Client = S3ClientHelpers.Instance.CreateS3Client(contentStoreArguments);
            this.AdditionalHeaders = new WebHeaderCollection();
            this.PreserveCase = false;
        }

        /// <summary>
        /// Retries only the opening of the stream. Reads from the returned stream are not retried.
        /// </summary>
        public Stream GetObject(string objectKey)
        {
            Stream objectInfo = null;
            Exception lastException;

            if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
            {
                objectInfo = GetObjectWithoutRetry(objectKey);
            },
            S3ContentStore.AttemptCount,
            S3ContentStore.RetrySleepInterval,
            out lastException))
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObject_Stream_Exception, lastException, new object[] { objectKey });
                throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_GetObject_Stream_Exception.Message, objectKey), lastException);
            }

            return objectInfo;
        }

        public Stream GetObjectWithoutRetry(string objectKey)
        {
            try
            {
                // The stream is returned out of a using block, so it must stay readable after the
                // TransferUtility has been disposed.
                using (TransferUtility transfer = new TransferUtility(this.s3Client))
                {
                    TransferUtilityOpenStreamRequest fileOpenRequest = new TransferUtilityOpenStreamRequest()
                    {
                        BucketName = this.BucketName,
                        Key = this.DetermineS3FilePath(objectKey, this.PreserveCase)
                    };
                    return transfer.OpenStream(fileOpenRequest);
                }
            }
            catch (Exception openException)
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObjectWithoutRetry_Stream_Exception, openException, new object[] { objectKey });
                throw;
            }
        }

        /// <summary>
        /// Download an object from an AWS bucket into the disk.
        /// </summary>
        /// <param name="objectKey">The Object key to download.</param>
        /// <param name="localPath">The local path to output to.</param>
        public void GetObject(string objectKey, string localPath)
        {
            Exception lastException;

            if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
            {
                this.GetObjectWithoutRetry(objectKey, localPath);
            },
            S3ContentStore.AttemptCount,
            S3ContentStore.RetrySleepInterval,
            out lastException))
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception, lastException, new object[] { objectKey, localPath });
                throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception.Message, objectKey, localPath), lastException);
            }
        }

        /// <summary>
        /// Download an object from an AWS bucket into the disk.
        /// </summary>
        /// <param name="objectKey">The Object key to download.</param>
        /// <param name="localPath">The local path to output to.</param>
        public virtual void GetObjectWithoutRetry(string objectKey, string localPath)
        {
            try
            {
                string filePath = this.DetermineS3FilePath(objectKey, this.PreserveCase);

                using (TransferUtility transfer = new TransferUtility(this.s3Client))
                {
                    TransferUtilityDownloadRequest request = new TransferUtilityDownloadRequest
                    {
                        BucketName = this.BucketName,
                        Key = filePath,
                        FilePath = localPath
                    };

                    transfer.Download(request);
                }
            }
            catch (Exception downloadException)
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObjectWithoutRetry_LocalPath_Exception, downloadException, new object[] { objectKey, localPath });
                throw;
            }
        }

        /// <summary>
        /// Download an object from an AWS bucket into the disk, providing out params for retry info.
        /// </summary>
        /// <param name="objectKey">The Object key to download.</param>
        /// <param name="localPath">The local path to output to.</param>
        /// <param name="failureCount">Out param for failure count.</param>
        /// <param name="timeFailedAttempts">Out param for time of failed attempts.</param>
        public void GetObject(string objectKey, string localPath, out int failureCount, out int timeFailedAttempts)
        {
            Exception lastException;

            if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
            {
                this.GetObjectWithoutRetry(objectKey, localPath);
            },
            S3ContentStore.AttemptCount,
            S3ContentStore.RetrySleepInterval,
            out lastException,
            out failureCount,
            out timeFailedAttempts))
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception, lastException, new object[] { objectKey, localPath });
                throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception.Message, objectKey, localPath), lastException);
            }
        }

        public void PutObject(string objectKey, string localPath)
        {
            S3Wrapper.PutObject(
                this.s3Client,
                this.acl,
                this.AdditionalHeaders,
                this.BucketName,
                this.DetermineS3FilePath(objectKey, this.PreserveCase),
                localPath,
                false,
                S3ContentStore.AttemptCount,
                S3ContentStore.RetrySleepInterval,
                S3.Settings.Default.S3ClientTimeout);
        }

        public void PutObject(string objectKey, Stream data)
        {
            this.PutObject(objectKey, data, null, false);
        }


        public void PutObject(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush)
        {
            this.PutObject(objectKey, data, cacheMaxAge, flush, null, null, null);
        }

        /// <summary>
        /// Upload object data to S3
        /// </summary>
        /// <param name="objectKey">The Object key to download.</param>
        /// <param name="data">The object data.</param>
        /// <param name="cacheMaxAge">Optional max age for cache.</param>
        /// <param name="flush">Flush the data to the stream.</param>
        /// <param name="warningDuration">Timespan until sdk logs "Taking longer than expected" message</param>
        /// <param name="requestTimeout">AWS sdk default timeout. will stop sdk operation after this</param>
        /// <param name="retryInterval">Time to sleep in between attempts w/ Polly sync retry</param>
        public void PutObject(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration, TimeSpan? requestTimeout, TimeSpan? retryInterval)
        {
            WebHeaderCollection additionalHeaders = null;

            // A per-call max-age starts from a copy of the store headers and replaces any
            // Cache-Control there. The shared collection itself is left unchanged.
            if (cacheMaxAge.HasValue)
            {
                additionalHeaders = new WebHeaderCollection();
                additionalHeaders.Add(this.AdditionalHeaders);
                additionalHeaders.Set(HttpRequestHeader.CacheControl, string.Format("max-age={0}", (long)cacheMaxAge.Value.TotalSeconds));
            }

            S3Wrapper.PutObjectFromStream(
                this.s3Client,
                this.acl,
                additionalHeaders ?? this.AdditionalHeaders,
                this.BucketName,
                this.DetermineS3FilePath(objectKey, this.PreserveCase),
                data,
                false,
                S3ContentStore.AttemptCount,
                retryInterval ?? S3ContentStore.RetrySleepInterval,
                warningDuration,
                requestTimeout);
        }

        /// <summary>
        /// Determines whether the requested file is present in the Amazon Content Store
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public bool FileExists(string fileKey)
        {
            bool b = false;

            // A key ending in a folder slash is never reported as a file, even when a folder
            // marker with that key exists.
            if (FileLocations.IsS3FolderObjectKey(fileKey))
            {
                b = false;
            }
            else
            {
                b = this.GetObjectInfo(fileKey) != null;
            }

            return b;
        }

        /// <summary>
        /// Determines whether the requested folder is present in Amazon's Content Store
        /// </summary>
        /// <param name="folderKey">The folder key.</param>
        public bool FolderExists(string folderKey)
        {
            bool b = false;

            ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");

            string s3Path = this.DetermineS3FolderPath(folderKey, this.PreserveCase);

            // A single key is enough to show the prefix exists. A folder counts as existing if it
            // has a marker or any object under it.
            ListObjectsV2Request listObjectsRequest = (new ListObjectsV2Request()
            {
                BucketName = this.BucketName,
                MaxKeys = 1,
                Prefix = s3Path
            });

            ListObjectsV2Response response = Talmevel.Cloud.Common.Aws.RetryBulkheadPolicy.Policy.Execute(
                () => this.s3Client.ListObjectsV2(listObjectsRequest));

            // Any status other than OK is treated as the folder being absent rather than as an
            // error.
            if (response.HttpStatusCode == HttpStatusCode.OK)
            {
                b = ((response.S3Objects?.Any() ?? false) || (response.CommonPrefixes?.Any() ?? false));
            }
            else
            {
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Generic object information retrieval (folders should be passed in with a trailing / in the object key)
        /// </summary>
        /// <param name="objectKey">The object key (path info).</param>
        public ObjectInfo GetObjectInfo(string objectKey)
        {
            ObjectInfo objectInfo = null;

            // Folder keys need a trailing "/" to be checked as folders. Without it the key is
            // looked up as a file.
            if (FileLocations.IsS3FolderObjectKey(objectKey))
            {
                if (this.FolderExists(objectKey))
                {
                    objectInfo = new ObjectInfo(objectKey, true, 0);
                }
                else
                {
                    objectInfo = null;
                }
            }
            else
            {
                Exception lastException;

                if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
                {
                    string s3Path = this.DetermineS3FilePath(objectKey, this.PreserveCase);
                    GetObjectMetadataRequest request = new GetObjectMetadataRequest()
                    {
                        BucketName = this.BucketName,
                        Key = s3Path
                    };

                    try
                    {
                        var response = this.s3Client.GetObjectMetadata(request);

                        objectInfo = new ObjectInfo(objectKey, false, response.ContentLength, response.LastModified?.ToUniversalTime());
                    }
                    catch (AmazonS3Exception e)
                    {
                        objectInfo = null;

                        // NotFound and Forbidden both mean "absent" and give null without a retry.
                        // Other S3 errors are rethrown so they are retried.
                        if ((e.StatusCode != HttpStatusCode.NotFound) && (e.StatusCode != HttpStatusCode.Forbidden))
                        {
                            throw;
                        }
                    }
                },
                S3ContentStore.AttemptCount,
                S3ContentStore.RetrySleepInterval,
                out lastException))
                {
                    objectInfo = null;
                    Logger.Log(EventDefinition.Amazon_S3_GetObjectInfo_Exception, lastException, new object[] { objectKey });
                    throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_GetObjectInfo_Exception.Message, objectKey), lastException);
                }
            }

            return objectInfo;
        }

        /// <summary>
        /// Enumerates a sub-folder (recursively) and returns the set of file & folder keys that it contains
        /// </summary>
        /// <param name="subFolderKey">The sub-folder key.</param>
        /// <param name="recursive">Whether to recursively walk the folder</param>
        /// <param name="includeFolderObjects">whether to include the folder objectkeys in the results</param>
        /// <returns>An enumerated list of file & folder keys in the sub-folder</returns>
        public IEnumerable<ObjectInfo> EnumerateSubFolder(string subFolderKey, bool recursive, bool includeFolderObjects)
        {
            return this.EnumerateSubFolder(subFolderKey, recursive, includeFolderObjects, Enumerable.Empty<string>());
        }

        /// <summary>
        /// Enumerates a sub-folder (recursively) and returns the set of file & folder keys that it contains
        /// </summary>
        /// <param name="subFolderKey">The sub-folder key.</param>
        /// <param name="recursive">Whether to recursively walk the folder</param>
        /// <param name="includeFolderObjects">whether to include the folder objectkeys in the results</param>
        /// <param name="ignorableFolderObjectKeys">The folder objects that should be ignored</param>
        /// <returns>An enumerated list of file & folder keys in the sub-folder</returns>
        public IEnumerable<ObjectInfo> EnumerateSubFolder(string subFolderKey, bool recursive, bool includeFolderObjects, IEnumerable<string> ignorableFolderObjectKeys)
        {
            List<ObjectInfo> objectInfo = null;
            Exception lastException = null;

            if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
            {
                // The result list and the processed set are rebuilt inside the retried action. A
                // retry after a partial failure then starts clean and does not return duplicate
                // entries.
                objectInfo = new List<ObjectInfo>();
                string s3Path = this.DetermineS3FolderPath(subFolderKey, this.PreserveCase);

                // The enumerated folder itself is seeded as processed. It is then never reported
                // as its own child, and the walk up the parent chain stops when it reaches it.
                HashSet<string> prefixKeysProcessed = new HashSet<string>() { s3Path };

                var request = new ListObjectsV2Request
                {
                    BucketName = this.BucketName,
                    Prefix = s3Path
                };

                if (!recursive)
                {
                    request.Delimiter = "/";
                }

                IEnumerable<string> ignorableFolderPaths = ignorableFolderObjectKeys;
                if (ignorableFolderObjectKeys != null)
                {
                    // Ignored keys are mapped into the same bucket-relative folder form as the
                    // listed keys. This lets the prefix comparison in IsInFolders line up.
                    ignorableFolderPaths = ignorableFolderObjectKeys.Select(fold => this.DetermineS3FolderPath(fold, this.PreserveCase));
                }

                bool moreResults = true;
                while (moreResults)
                {
                    // The bound is checked before each page request, not after each entry. One
                    // page can therefore push the count above the limit before this throws.
                    if (objectInfo.Count >= S3ContentStore.MaxEnumerationResults)
                    {
                        Logger.LogSafe(EventDefinition.ContentStore_EnumerateSubFolder_MaxResultsExceeded, subFolderKey, objectInfo.Count);
                        throw new InvalidOperationException(String.Format("MaxEnumerationResults exceeded. Please check desired folder ({0})", s3Path));
                    }

                    var response = this.s3Client.ListObjectsV2(request);

                    foreach (var result in response.S3Objects ?? new List<S3Object>())
                    {
                        // Every listed key should start with the requested prefix. A key that does
                        // not ends this page's loop rather than being skipped.
                        if (!result.Key.StartsWith(s3Path))
                        {
                            break;
                        }
                        else if (ContentStoreExtensionMethods.IsInFolders(result.Key, ignorableFolderPaths))
                        {
                            continue;
                        }
                        else
                        {
                            // Keys ending in "/" are zero-byte folder markers. All other keys are
                            // treated as files.
                            if (!result.Key.EndsWith("/"))
                            {
                                objectInfo.Add(new ObjectInfo(this.DetermineFileKeyPath(result.Key, this.PreserveCase), false, result.Size ?? 0, result.LastModified?.ToUniversalTime()));

                                // Folders that have no marker object of their own only show up
                                // inside file keys. Each file's parent chain is therefore added
                                // here, and the processed set keeps each folder from being
                                // reported twice.
                                if (includeFolderObjects)
                                {
                                    // We don't want the folder that we are enumerating, nor do we want duplicated folder info.
                                    IEnumerable<ObjectInfo> additionalFolderObjectInfo = CreateEntitiesForObjectKeyPrefixes(result.Key, s3Path, prefixKeysProcessed);
                                    objectInfo.AddRange(additionalFolderObjectInfo);
                                }
                            }
                            else if (includeFolderObjects && !prefixKeysProcessed.Contains(result.Key))
                            {
                                string folderKey = this.DetermineFolderKeyPath(result.Key, this.PreserveCase);
                                objectInfo.Add(new ObjectInfo(folderKey, true, 0));
                                prefixKeysProcessed.Add(result.Key);

                                // We don't want the folder that we are enumerating, nor do we want duplicated folder info.
                                IEnumerable<ObjectInfo> additionalFolderObjectInfo = CreateEntitiesForObjectKeyPrefixes(result.Key, s3Path, prefixKeysProcessed);
                                objectInfo.AddRange(additionalFolderObjectInfo);
                            }
                        }
                    }

                    // Common prefixes come back only when a delimiter is set, which means a
                    // non-recursive listing. They are the immediate subfolders and matter only
                    // when folder entries are wanted.
                    IEnumerable<string> commonPrefixes = (!includeFolderObjects) ? Enumerable.Empty<string>() : response.CommonPrefixes ?? new List<string>();

                    foreach (var commonPrefix in commonPrefixes)
                    {
                        if (ContentStoreExtensionMethods.IsInFolders(commonPrefix, ignorableFolderPaths))
                        {
                            continue;
                        }
                        else if (!prefixKeysProcessed.Contains(commonPrefix))
                        {
                            string folderKey = this.DetermineFolderKeyPath(commonPrefix, this.PreserveCase);
                            objectInfo.Add(new ObjectInfo(folderKey, true, 0));

                            prefixKeysProcessed.Add(commonPrefix);
                            // We don't want the folder that we are enumerating, nor do we want duplicated folder info.
                            IEnumerable<ObjectInfo> additionalFolderObjectInfo = CreateEntitiesForObjectKeyPrefixes(commonPrefix, s3Path, prefixKeysProcessed);
                            objectInfo.AddRange(additionalFolderObjectInfo);
                        }
                    }

                    // Listing is paged. The continuation token is carried into the next request
                    // until the response says it is no longer truncated.
                    moreResults = response.IsTruncated == true;
                    request.ContinuationToken = response.NextContinuationToken;
                }
            },
            this.S3ContentStoreAttemptCount,
            this.S3ContentStoreRetrySleepInterval,
            out lastException))
            {
                Logger.Log(EventDefinition.Amazon_S3_EnumerateSubFolder_Exception, subFolderKey, recursive);
                throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_EnumerateSubFolder_Exception.Message, subFolderKey, recursive));
            }

            return objectInfo;
        }

        /// <summary>
        /// Create the folder entities that do not already exist because commonprefixes are not separate entities if they only contain other common prefixes or subdirecotries
        /// therefore we have to infer their existence from the file structure, notably adding the child object, then the parent, then the grandparent until we hit the folder that we were enumerating
        /// </summary>
        /// <param name="objectKey">The S3 path of the object</param>
        /// <param name="folderToEnumerate">The folder that the enumeration call was initiated upon</param>
        /// <param name="keysProcessed">The object keys that we have already handled</param>
        private List<ObjectInfo> CreateEntitiesForObjectKeyPrefixes(string objectKey, string folderToEnumerate, HashSet<string> keysProcessed)
        {
            List<ObjectInfo> newObjectKeyEntities = new List<ObjectInfo>();

            // Strips the last path segment to get the parent folder. For example,
            // "root/a/b/file.txt" gives "root/a/b", which becomes "root/a/b/" after line 572.
            string nextFolderS3Path = objectKey.Remove(objectKey.LastIndexOf("/"));
            // A folder marker already ends in "/". Its first Remove only drops that trailing
            // slash, so a second Remove is needed to reach the parent. For example, "root/a/b/"
            // becomes "root/a/".
            if (objectKey.EndsWith("/"))
            {
                // Folder object, so the last slash is for the actual folder object, and we need to remove the remainder
                nextFolderS3Path = nextFolderS3Path.Remove(nextFolderS3Path.LastIndexOf("/"));
            }
            nextFolderS3Path += "/";

            // When the immediate parent is already known, all of its ancestors were added at the
            // same time, so the walk can stop here.
            if (keysProcessed.Contains(nextFolderS3Path))
            {
                return newObjectKeyEntities; // If we have the folder path, we don't need to go any further in this iteration.
            }

            do
            {
                // The walk ends at the folder being enumerated, so only folders strictly inside it
                // are produced.
                if (String.IsNullOrWhiteSpace(nextFolderS3Path) || String.Equals(folderToEnumerate, nextFolderS3Path))
                {
                    break; // We have successfully passed through the parent and then the root.
                }

                if (!keysProcessed.Contains(nextFolderS3Path))
                {
                    newObjectKeyEntities.Add(new ObjectInfo(this.DetermineFolderKeyPath(nextFolderS3Path, this.PreserveCase), true, 0));
                    keysProcessed.Add(nextFolderS3Path);
                }

                // A lone "/" is the top of the bucket path, and nothing lies above it.
                if (String.Equals(nextFolderS3Path, "/"))
                {
                    // In this case, nextFolderS3Path was the bucket
                    nextFolderS3Path = string.Empty;
                }
                else
                {
                    // Two Removes drop the trailing slash and then the last segment. The slash is
                    // then put back, so "root/a/b/" becomes "root/a/".
                    nextFolderS3Path = nextFolderS3Path.Remove(nextFolderS3Path.LastIndexOf("/"));
                    nextFolderS3Path = nextFolderS3Path.Remove(nextFolderS3Path.LastIndexOf("/"));
                    nextFolderS3Path = nextFolderS3Path + "/";
                }
            }
            while (!String.IsNullOrWhiteSpace(nextFolderS3Path));

            return newObjectKeyEntities;
        }

        /// <summary>
        /// Copies the object using multipart copy if needed.
        /// </summary>
        /// <param name="sourceKey">The source key.</param>
        /// <param name="targetKey">The target key.</param>
        public bool CopyObject(string sourceKey, string targetKey)
        {
            string sourcePath = this.DetermineS3FilePath(sourceKey, this.PreserveCase);
            string targetPath = this.DetermineS3FilePath(targetKey, this.PreserveCase);

            // A true result needs both the copy and a follow-up check that the target is visible.
            return (InnerCopyObject(sourcePath, targetPath) && this.FileExists(targetKey));
        }

        /// <summary>
        /// Copies the object using multipart copy if needed.  Because this is done on a specific store, we need to use the store to derive the path.
        /// </summary>
        /// <param name="sourceKey">The source key.</param>
        /// <param name="targetKey">The target key.</param>
        /// <param name="targetStore">The target content store.</param>
        public bool CopyObjectToOtherContentStore(string sourceKey, string targetKey, IContentStore targetStore)
        {
            bool copyResult = false;

            // Same-bucket S3 stores copy server side. Any other store goes through a local scratch
            // file, downloading and then uploading.
            if (targetStore is ValidatedS3ContentStore)
            {
                ValidatedS3ContentStore targetValidatedS3ContentStore = targetStore as ValidatedS3ContentStore;

                string sourcePath = this.DetermineS3FilePath(sourceKey, this.PreserveCase);
                // The target path comes from the target store's own root, so the key is placed
                // under that store's folder.
                string targetPath = targetValidatedS3ContentStore._baseStore.DetermineS3FilePath(targetKey, false);   // pass false to ensure we always get the full file path

                // The server-side copy works only inside one bucket, because InnerCopyObject uses
                // this store's bucket for both ends.
                if (!BucketName.Equals(targetValidatedS3ContentStore._baseStore.BucketName))
                {
                    throw new ArgumentException("Both S3 content stores must be in the same bucket");
                }

                copyResult = InnerCopyObject(sourcePath, targetPath);
            }
            else
            {
                // The scratch space is disposed after the upload, and the local copy with it.
                using (ScratchSpace scratchSpace = new ScratchSpace())
                {
                    string localPath = scratchSpace.GetFullPath(sourceKey);
                    this.GetObject(sourceKey, localPath);
                    targetStore.PutObject(targetKey, localPath);
                    copyResult = true;
                }
            }

            return copyResult;
        }

        /// <summary>
        /// Inner copy object without retries.
        /// </summary>
        /// <param name="sourcePath">Path to copy from (full S3 path).</param>
        /// <param name="targetPath">Path to copy to (full S3 path).</param>
        /// <returns>Whether the copy succeeded or not.</returns>
        private bool InnerCopyObjectWithoutRetry(string sourcePath, string targetPath)
        {
            bool success = false;

            try
            {
                GetObjectMetadataRequest tmpMetaDataReq = new GetObjectMetadataRequest();
                tmpMetaDataReq.BucketName = this.BucketName;
                tmpMetaDataReq.Key = sourcePath;
                // The source size is read first so the copy method and the part split can be
                // chosen. If the source is missing, this call fails with NotFound, which the catch
                // below reports as false.
                long objectSize = this.s3Client.GetObjectMetadata(tmpMetaDataReq).ContentLength;

                // Objects below this size are copied in one CopyObject call. Anything at or above
                // it goes through a multipart copy.
                if (objectSize < MinSizeToDoMultipartCopy)
                {
                    this.SinglePartCopyObject(sourcePath, targetPath);
                }
                else
                {
                    this.MultiPartCopyObject(sourcePath, targetPath, objectSize);
                }

                success = true;
            }
            catch (AmazonS3Exception amazonException)
            {
                Logger.Log(EventDefinition.Amazon_S3_InnerCopyObjectWithoutRetry_AmazonS3Exception, amazonException, new object[] { sourcePath, targetPath, amazonException.StatusCode });

                // A missing source is a normal outcome and gives false without an error. Any other
                // S3 failure is rethrown so the outer retry can try again.
                if (amazonException.StatusCode == HttpStatusCode.NotFound)
                {
                    success = false;
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.Amazon_S3_InnerCopyObjectWithoutRetry_Exception, e, new object[] { sourcePath, targetPath });
                throw;
            }

            return success;
        }

        /// <summary>
        /// Inner copy object that handles retries.
        /// </summary>
        /// <param name="sourcePath">Path to copy from (full S3 path).</param>
        /// <param name="targetPath">Path to copy to (full S3 path).</param>
        /// <returns>Whether the copy succeeded or not.</returns>
        private bool InnerCopyObject(string sourcePath, string targetPath)
        {
            bool result = false;
            Exception lastException;

            if (!LanguageHelpers.ExecuteWithRetryExponentialBackoff(() =>
            {
                result = InnerCopyObjectWithoutRetry(sourcePath, targetPath);
            },
            S3ContentStore.AttemptCount,
            S3ContentStore.RetrySleepInterval,
            out lastException))
            {
                Logger.Log(EventDefinition.Amazon_S3_InnerCopyObject_Exception, lastException, new object[] { sourcePath, targetPath });
                throw new ApplicationException(String.Format(EventDefinition.Amazon_S3_InnerCopyObject_Exception.Message, sourcePath, targetPath), lastException);
            }

            return result;
        }

        /// <summary>
        /// Single part copy object.
        /// </summary>
        /// <param name="sourcePath">Path to copy from (full S3 path).</param>
        /// <param name="targetPath">Path to copy to (full S3 path).</param>
        private void SinglePartCopyObject(string sourcePath, string targetPath)
        {
            try
            {
                var request = new CopyObjectRequest()
                {
                    DestinationBucket = this.BucketName,
                    SourceBucket = this.BucketName,
                    SourceKey = sourcePath,
                    DestinationKey = targetPath,
                    CannedACL = this.acl,
                    ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetPath)), // DevTicket 72193, this prevents the object being created with the application/octet-stream content type
                    MetadataDirective = S3MetadataDirective.REPLACE,
                    ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
                };

                this.s3Client.CopyObject(request);
            }
            catch (Exception amazonException)
            {
                Logger.Log(EventDefinition.Amazon_S3_SinglePartCopyObject_Exception, amazonException, new object[] { sourcePath, targetPath });
                throw;
            }
        }

        /// <summary>
        /// Multi part copy object.
        /// </summary>
        /// <param name="sourcePath">Path to copy from (full S3 path).</param>
        /// <param name="targetPath">Path to copy to (full S3 path).</param>
        /// <param name="objectSize">Object size.</param>
        private void MultiPartCopyObject(string sourcePath, string targetPath, long objectSize)
        {
            string uploadId;
            List<CopyPartResponse> copyResponses;

            try
            {
                copyResponses = new List<CopyPartResponse>();

                InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest()
                {
                    BucketName = this.BucketName,
                    Key = targetPath,
                    CannedACL = this.acl,
                    ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetPath)), // DevTicket 72193, this prevents the object being created with the application/octet-stream content type
                    ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
                };
                InitiateMultipartUploadResponse initResponse = this.s3Client.InitiateMultipartUpload(initiateRequest);
                uploadId = initResponse.UploadId;
                // The cutover size, part size and parallelism all come from settings. Large
                // objects use the large-file part size and degree of parallelism.
                bool isLargeFile = objectSize >= Properties.Settings.Default.LargeFileCutoverSize;
                long segmentSize = isLargeFile ? Properties.Settings.Default.LargeFileMultiPartSize : Properties.Settings.Default.SmallFileMultiPartSize;
                long startByte = 0;

                // Work out how many tasks we need and the byte offset per task.
                ConcurrentBag<CopyPart> copyPartsInfo = new ConcurrentBag<CopyPart>();
                int currPartNum = 1;
                // Splits the object into inclusive byte ranges with part numbers that start at 1.
                // For example, a size of 10 with a segment of 4 gives parts 1:[0-3], 2:[4-7] and
                // 3:[8-9].
                while (startByte < objectSize)
                {
                    long endByte = startByte + (segmentSize - 1);
                    // The last part is clipped to the final byte, so it may be shorter than the
                    // segment.
                    if (endByte >= objectSize)
                    {
                        endByte = objectSize - 1;
                    }
                    copyPartsInfo.Add(new CopyPart() { partNumber = currPartNum, startingOffset = startByte, endingOffset = endByte });
                    startByte += segmentSize;
                    currPartNum++;
                }

                // Make a copy of each of the parts defined.
                var parallelOptions = new ParallelOptions();
                parallelOptions.MaxDegreeOfParallelism = (isLargeFile) ? Properties.Settings.Default.LargeFileParallelism : Properties.Settings.Default.SmallFileParallelism;
                Parallel.ForEach(copyPartsInfo, parallelOptions, (part, loopState) =>
                {
                    var copyRequest = new CopyPartRequest()
                    {
                        DestinationBucket = this.BucketName,
                        DestinationKey = targetPath,
                        SourceBucket = this.BucketName,
                        SourceKey = sourcePath,
                        UploadId = uploadId,
                        FirstByte = part.startingOffset,
                        LastByte = part.endingOffset,
                        PartNumber = part.partNumber
                    };

                    // Each part has its own short retry loop, separate from the outer copy retry.
                    // That way, one throttled part does not restart the whole multipart copy.
                    HttpStatusCode response = LanguageHelpers.ExecuteWithRetry(3, TimeSpan.FromSeconds(1), () =>
                    {
                        // Insulate requests from possibility of throttling or other exceptions
                        CopyPartResponse copyPartResponse =  s3Client.CopyPart(copyRequest);
                        // Any status other than OK, NotFound or Forbidden is turned into an
                        // exception so that the part retry kicks in.
                        if (copyPartResponse.HttpStatusCode != HttpStatusCode.OK &&
                            copyPartResponse.HttpStatusCode != HttpStatusCode.NotFound &&
                            copyPartResponse.HttpStatusCode != HttpStatusCode.Forbidden)
                        {
                            throw new Exception();
                        }

                        if (copyPartResponse.HttpStatusCode == HttpStatusCode.OK)
                        {
                            // Parts finish on several threads, and List is not thread-safe, so
                            // adds go through the lock.
                            lock (copyResponses)
                            {
                                copyResponses.Add(copyPartResponse);
                            }
                        }

                        return copyPartResponse.HttpStatusCode;
                    });

                    // Any part that did not end in OK fails the whole copy. The completion step
                    // below is then skipped.
                    if (response != HttpStatusCode.OK)
                    {
                        throw new Exception(string.Format("CopyPart error: part={0},statusCode={1}", part.partNumber, response));
                    }
                });

                // The parts are listed here in the order they finished, not by part number. Each
                // ETag is paired with its own PartNumber.
                var completeRequest = new CompleteMultipartUploadRequest
                {
                    BucketName = this.BucketName,
                    Key = targetPath,
                    UploadId = initResponse.UploadId,
                    PartETags = new List<PartETag>(copyResponses.Select(r => new PartETag(r.PartNumber.Value, r.ETag)))
                };
                this.s3Client.CompleteMultipartUpload(completeRequest);
            }
            catch (Exception amazonException)
            {
                Logger.Log(EventDefinition.Amazon_S3_MultiPartCopyObject_Exception, amazonException, new object[] { sourcePath, targetPath, objectSize });
                throw;
            }
        }

        private class CopyPart
        {
            public int partNumber;
            public long startingOffset;
            public long endingOffset;
        }

        public bool DeleteObject(string objectKey)
        {
            return this.DeleteObject(objectKey, false);
        }

        public bool DeleteObject(string objectKey, bool deleteAllFileVersions)
        {
            // These guards refuse empty and root keys, so a delete cannot target the whole store
            // root.
            ChkArg.IsNotNullOrEmpty(objectKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("/", objectKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("\\", objectKey, "Cannot delete top-level object");

            return S3Wrapper.DeleteObject(this.s3Client, this.BucketName, this.DetermineS3FilePath(objectKey, this.PreserveCase), deleteAllFileVersions, S3ContentStore.AttemptCount, S3ContentStore.RetrySleepInterval);
        }

        public bool DeleteObjectWithoutRetry(string objectKey)
        {
            ChkArg.IsNotNullOrEmpty(objectKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("/", objectKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("\\", objectKey, "Cannot delete top-level object");

            return S3Wrapper.DeleteObjectWithoutRetry(this.s3Client, this.BucketName, this.DetermineS3FilePath(objectKey, this.PreserveCase), false);
        }

        /// <summary>
        /// Moves object from AWS content store to AWS content store.
        /// </summary>
        /// <param name="sourceKey">The source content store key.</param>
        /// <param name="targetKey">The target content store key.</param>
        public bool MoveObject(string sourceKey, string targetKey)
        {
            ChkArg.IsNotNullOrEmpty(sourceKey, "Cannot move top-level object");
            ChkArg.AreNotEqual("/", sourceKey, "Cannot move top-level object");
            ChkArg.AreNotEqual("\\", sourceKey, "Cannot move top-level object");

            bool success = false;

            string sourcePath = this.DetermineS3FilePath(sourceKey, this.PreserveCase);
            string targetPath = this.DetermineS3FilePath(targetKey, this.PreserveCase);

            // Copy first, then delete only after the copy is confirmed. A failed copy leaves the
            // source in place.
            success = this.CopyObject(sourceKey, targetKey);

            // Moving onto the same path must not delete, because that would remove the only copy.
            if (success && (!String.Equals(sourcePath, targetPath, StringComparison.Ordinal)))
            {
                success = this.DeleteObject(sourceKey);
            }

            return success;
        }

        /// <summary>
        /// Creates a folder (in amazon, it's 0 bytes, '/' separated) at the specified key location
        /// </summary>
        /// <param name="folderKey">The folder key.</param>
        public bool CreateFolder(string folderKey)
        {
            ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");

            return S3Wrapper.CreateFolder(this.s3Client, this.acl, this.AdditionalHeaders, this.BucketName, this.DetermineS3FolderPath(folderKey, this.PreserveCase));
        }

        /// <summary>
        /// Copies a folder and it's contents from the old key to the new key... MUST be pointed at a folder, not a file
        /// </summary>
        /// <param name="sourceFolder">Source Folder Key</param>
        /// <param name="targetFolder">Target Folder Key</param>
        public long CopyFolder(string sourceFolder, string targetFolder)
        {
            long filesModified = 0;

            // The folder entries come before and alongside file copies, so empty folders are
            // recreated too.
            foreach (var objectInfo in this.EnumerateSubFolder(sourceFolder, recursive: true, includeFolderObjects: true))
            {
                // Each key is rebased from the source folder onto the target folder. For example,
                // "/a/x/f" moved from "/a" to "/b" becomes "/b/x/f".
                var destinationKey = Win32.PathCombine(targetFolder, Win32.StripPathPrepend(sourceFolder, objectInfo.ObjectKey));

                if (objectInfo.IsFolder)
                {
                    if (this.CreateFolder(destinationKey))
                    {
                        filesModified++;
                    }
                    else
                    {
                        Logger.LogSafe(EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed, sourceFolder, targetFolder, objectInfo.ObjectKey);
                    }
                }
                else if (this.CopyObject(objectInfo.ObjectKey, destinationKey))
                {
                    filesModified++;
                }
                else
                {
                    Logger.LogSafe(EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed, sourceFolder, targetFolder, objectInfo.ObjectKey);
                }
            }
            return filesModified;
        }

        /// <summary>
        /// Deletes a folder (with all its subfiles and folders). MUST be pointed at a folder, not a file
        /// </summary>
        /// <param name="folderKey">Folder object key</param>
        public long DeleteFolder(string folderKey)
        {
            return this.DeleteFolder(folderKey, false);
        }

        public long DeleteFolder(string folderKey, bool deleteAllFileVersions)
        {
            ChkArg.IsNotNullOrEmpty(folderKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("/", folderKey, "Cannot delete top-level object");
            ChkArg.AreNotEqual("\\", folderKey, "Cannot delete top-level object");

            // The key is made to end with "/" so both the enumeration and the final marker delete
            // address the folder.
            if (!FileLocations.IsS3FolderObjectKey(folderKey))
            {
                folderKey += "/";
            }

            long filesDeleted = 0;

            foreach (var objectInfo in this.EnumerateSubFolder(folderKey, recursive: true, includeFolderObjects: true))
            {
                // Folder markers are deleted where present. Folders without a marker object have
                // nothing to delete but are still counted.
                if (objectInfo.IsFolder)
                {
                    S3Wrapper.DeleteObject(this.s3Client, this.BucketName, this.DetermineS3FolderPath(objectInfo.ObjectKey, this.PreserveCase), deleteAllFileVersions, S3ContentStore.AttemptCount, S3ContentStore.RetrySleepInterval);
                    filesDeleted++;
                }
                else if (this.DeleteObject(objectInfo.ObjectKey, deleteAllFileVersions))
                {
                    filesDeleted++;
                }
                else
                {
                    Logger.LogSafe(EventDefinition.ContentStore_DeleteFolder_ObjectKeyDeleteFailure, folderKey, objectInfo.ObjectKey);
                }
            }

            // The folder's own marker is deleted last, after everything under it.
            if (S3Wrapper.DeleteObject(this.s3Client, this.BucketName, this.DetermineS3FolderPath(folderKey, this.PreserveCase), deleteAllFileVersions, S3ContentStore.AttemptCount, S3ContentStore.RetrySleepInterval))
            {
                filesDeleted++;
            }
            else
            {
                Logger.LogSafe(EventDefinition.ContentStore_DeleteFolder_ObjectKeyDeleteFailure, folderKey, folderKey);
            }

            return filesDeleted;
        }

        public long MoveFolder(string sourceFolder, string targetFolder)
        {
            ChkArg.IsNotNullOrEmpty(sourceFolder, "Cannot move top-level object");
            ChkArg.AreNotEqual("/", sourceFolder, "Cannot move top-level object");
            ChkArg.AreNotEqual("\\", sourceFolder, "Cannot move top-level object");

            long objectCount = this.EnumerateSubFolder(sourceFolder, recursive: true, includeFolderObjects: true).LongCount();
            long fileCount = this.CopyFolder(sourceFolder, targetFolder);
            // The source is deleted only if everything was copied and the folders differ. Deleting
            // when source and target are the same would destroy the data.
            if (sourceFolder != targetFolder && fileCount > 0 && fileCount == objectCount)
            {
                // 416169: For folder move, we must move all versions on such move.
                // This avoids issue where prior bugs had caused files to be left in an unusable state where the current version
                // was a deleted copy
                // This must occur only after the new folder structure is fully in place, as the source folder is used throughout the entire
                // duration of the copy operation
                this.DeleteFolder(sourceFolder, true);
            }

            return fileCount;
        }

        /// <summary>
        /// Combines all of the given object keys into an S3 file. If an object with that key already exists in the content store it will be overwritten.
        /// </summary>
        /// <param name="sourceKeys">The source refereces.</param>
        /// <param name="targetKey">The target reference.</param>
        /// <returns>The etag of the final object.</returns>
        public string CombineObjects(IEnumerable<string> sourceKeys, string targetKey)
        {
            ChkArg.IsNotNull(sourceKeys, "sourceKeys must not be null.");
            ChkArg.IsNotNullOrEmpty(targetKey, "targetKey must be defined.");
            // At least one source is required, because a multipart upload cannot be completed with
            // no parts.
            ChkArg.IsTrue(sourceKeys.Any(), "There must be at least one source key.");
            sourceKeys.ForEach(sourceKey => ChkArg.IsNotNullOrEmpty(sourceKey, "sourceKey must be defined."));

            try
            {
                // Convert the s3 keys to paths.
                targetKey = this.DetermineS3FilePath(targetKey, this.PreserveCase);
                // This is lazy, so paths are worked out when the loop below walks them.
                IEnumerable<string> sourcePaths = sourceKeys.Select(key => this.DetermineS3FilePath(key, this.PreserveCase));

                // Initiate the multi-part upload.
                InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest()
                {
                    BucketName = this.BucketName,
                    Key = targetKey,
                    CannedACL = this.acl,
                    ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetKey)), // DevTicket 72193, this prevents the object being created with the application/octet-stream content type
                    ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
                };

                var peformanceTrackerOne = new PerformanceTracker(TrackerId.S3ContentStoreCombinePartsStartUpload);
                InitiateMultipartUploadResponse totalFileInformation = this.s3Client.InitiateMultipartUpload(initiateRequest);
                peformanceTrackerOne.Stop();

                string uploadId = totalFileInformation.UploadId;

                // Create a copy part request for each of the source keys.
                List<CopyPartRequest> copyPartRequests = new List<CopyPartRequest>();
                int partNumber = 1;
                // Part numbers follow the order of sourceKeys. That order, not the order in which
                // parts finish, decides where each source lands in the combined object.
                foreach (string sourcePath in sourcePaths)
                {
                    // Copy parts are expected to have an order, so we need to maintain some kind of ordering, for example as we call Parallel.ForEach
                    // and add each new response, the order is no longer maintained.
                    var copyRequest = new CopyPartRequest()
                    {
                        DestinationBucket = this.BucketName,
                        DestinationKey = targetKey,
                        SourceBucket = this.BucketName,
                        SourceKey = sourcePath,
                        UploadId = uploadId,
                        PartNumber = partNumber++
                    };
                    copyPartRequests.Add(copyRequest);
                }

                // A concurrent queue is used because parallel bodies enqueue responses at the same
                // time.
                var copyPartResponses = new ConcurrentQueue<CopyPartResponse>();

                // Make a copy of each of the parts defined. Copy part calls are individual HTTP calls so can be run in parallel.
                try
                {
                    Parallel.ForEach(
                        copyPartRequests,
                        new ParallelOptions() { MaxDegreeOfParallelism = Properties.Settings.Default.LargeFileParallelism },
                        (copyPartRequest, parallelLoopState) =>
                        {
                            var peformanceTracker = new PerformanceTracker(TrackerId.S3ContentStoreCombinePartsCopyPart);
                            try
                            {
                                CopyPartResponse copyPartResponse = this.s3Client.CopyPart(copyPartRequest);
                                copyPartResponses.Enqueue(copyPartResponse);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogSafe(EventDefinition.Amazon_S3_CombineCopyPart_Exception, ex, copyPartRequest.SourceKey);
                                // Stopping the loop keeps new parts from starting once one part
                                // has failed. The exception is rethrown so it comes out in the
                                // AggregateException.
                                parallelLoopState.Stop();
                                throw;
                            }

                            peformanceTracker.Stop();
                        });
                }
                catch (AggregateException ae)
                {
                    // If any of the keys don't exist then just let the caller know.
                    if (ae.InnerExceptions.Any(innerException => ContentStoreHelpers.IsNoSuchKeyOrNoSuchUploadException(innerException)))
                    {
                        throw new UploadKeyOrUploadIdNotFoundException("Specified key does not exist in S3");
                    }
                    else
                    {
                        throw;
                    }
                }

                CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest
                {
                    BucketName = this.BucketName,
                    Key = targetKey,
                    UploadId = totalFileInformation.UploadId,
                    PartETags = new List<PartETag>(copyPartResponses.Select(r => new PartETag(r.PartNumber.Value, r.ETag)))
                };

                var peformanceTrackerTwo = new PerformanceTracker(TrackerId.S3ContentStoreCombinePartsCompleteUpload);
                CompleteMultipartUploadResponse completeResponse = this.s3Client.CompleteMultipartUpload(completeRequest);
                peformanceTrackerTwo.Stop();

                // Returns the ETag of the combined object, which is the value callers receive from
                // this method.
                return completeResponse.ETag;
            }
            catch (Exception amazonException)
            {
                Logger.Log(EventDefinition.Amazon_S3_CombineObjects_Exception, amazonException, new object[] { sourceKeys, targetKey });
                throw;
            }
        }

        /// <summary>
        /// Gets the presigned download from signed url.
        /// </summary>
        /// <param name="objectKey">The prefix of the file</param>
        /// <param name="accessWindow">TimeSpan representing the authorized time received</param>
        /// <param name="contentDisposition">an original file name defined by the application</param>
        /// <returns>The uri.</returns>
        public string GetPresignedUrl(string objectKey, TimeSpan? accessWindow = null, string contentDisposition = null, string cacheControl = null)
        {
            try
            {
                string filePath = this.DetermineS3FilePath(objectKey, this.PreserveCase);

                var request = new GetPreSignedUrlRequest
                {
                    BucketName = this.BucketName,
                    Key = filePath,
                    Expires = DateTime.UtcNow + (accessWindow ?? S3ContentStore.DefaultAccessWindow),
                };

                if (contentDisposition != null)
                {
                    // Replace any whitespace chars with underscores
                    contentDisposition = string.Join("_", contentDisposition.Split());
                }

                // A null value leaves the response header unchanged.
                request.ResponseHeaderOverrides.ContentDisposition = contentDisposition;
                request.ResponseHeaderOverrides.CacheControl = cacheControl;
                return this.s3Client.GetPreSignedURL(request);
            }
            catch (Exception amazonException)
            {
                Logger.Log(EventDefinition.Amazon_S3_GetPresignedUrl_Exception, amazonException, new object[] { objectKey, !accessWindow.HasValue ? "null" : accessWindow.ToString(), contentDisposition == null ? "null" : contentDisposition, cacheControl == null ? "null" : cacheControl });
                throw;
            }
        }

        #endregion

        #region ContentStoreArguments methods
        /// <summary>
        /// Splits ContentStoreArguments into bucketName and contentStoreRoot.
        /// </summary>
        /// <param name="contentStoreArguments">ContentStoreArguments to split.</param>
        /// <param name="bucketName">Output bucketName</param>
        /// <param name="contentStoreRoot">Output contentStoreRoot</param>
        private void SplitContentStoreArgumentsPath(ContentStoreArguments contentStoreArguments, out string bucketName, out string contentStoreRoot)
        {
            bucketName = null;
            contentStoreRoot = null;

            // Null arguments skip the split, so bucketName stays null and the check at the end
            // throws.
            if (contentStoreArguments != null)
            {
                switch (this.contentStoreType)
                {
                    case ContentStoreType.Data:
                        SplitPath(contentStoreArguments.DataContentStoreRoot, out bucketName, out contentStoreRoot);
                        break;
                    case ContentStoreType.Downloads:
                        SplitPath(contentStoreArguments.DownloadContentStoreRoot, out bucketName, out contentStoreRoot);
                        break;
                    case ContentStoreType.Log:
                        SplitPath(contentStoreArguments.LogStoreRoot, out bucketName, out contentStoreRoot);
                        break;
                    case ContentStoreType.Web:
                        SplitPath(contentStoreArguments.WebContentStoreRoot, out bucketName, out contentStoreRoot);
                        break;
                    case ContentStoreType.Archive:
                        SplitPath(contentStoreArguments.ArchiveContentStoreRoot, out bucketName, out contentStoreRoot);
                        break;
                    default:
                        break;
                }
            }

            // When no root follows the bucket, each store type falls back to its own default
            // folder.
            if (String.IsNullOrEmpty(contentStoreRoot))
            {
                switch (this.contentStoreType)
                {
                    case ContentStoreType.Web:
                        contentStoreRoot = "/sessions";
                        break;
                    case ContentStoreType.Data:
                        contentStoreRoot = "/video";
                        break;
                    case ContentStoreType.Log:
                        contentStoreRoot = "/logs";
                        break;
                    case ContentStoreType.Downloads:
                        contentStoreRoot = "/downloads";
                        break;
                    case ContentStoreType.Archive:
                        contentStoreRoot = "";
                        break;
                    default:
                        throw new NotSupportedException("Unsupported ContentStoreType");
                }
            }

            // A bucket is required whatever the root is. A missing or empty configured path ends
            // up here.
            if (String.IsNullOrEmpty(bucketName))
            {
                throw new ApplicationException("Caller must pass valid contentStoreArguments.");
            }
        }

        /// <summary>
        /// The path must have the form "bucket/root". The root keeps its leading slash, so
        /// "mybucket/video" gives the bucket "mybucket" and the root "/video".
        /// </summary>
        private void SplitPath(string path, out string bucketName, out string contentStoreRoot)
        {
            bucketName = null;
            contentStoreRoot = null;

            if (!String.IsNullOrEmpty(path))
            {
                int index = path.IndexOf('/');
                if (index != -1)
                {
                    bucketName = path.Substring(0, index);
                    contentStoreRoot = path.Remove(0, index);
                }
                else
                {
                    throw new ApplicationException("Malformed S3 path. Expect bucketname/root");
                }
            }
        }
        #endregion ContentStoreArguments methods

        #region Path methods
        /// <summary>
        /// Determines the S3 paths for a given file within the web-content store. Transforms a provided path (relative to the ContentStore root) to a path relative to the Bucket
        /// </summary>
        /// <param name="keyPath">The key path. (a key corresponding to a file, should include "/" at the start of it)</param>
        protected string DetermineS3FilePath(string keyPath, bool preserveCase = false)
        {
            if (!preserveCase)
            {
                return FileLocations.ConditionUrlStem(
                    "{0}/{1}",
                    this.ContentStoreRoot,
                    keyPath);
            }
            else
            {
                return FileLocations.ConditionUrlStemPreserveCase(
                        "{0}/{1}",
                        this.ContentStoreRoot,
                        keyPath);
            }
        }

        /// <summary>
        /// Determines an S3 path that has been suffixed with '/'
        /// </summary>
        /// <param name="s3Path">The root S3 path of the folder.</param>
        private string DetermineS3FolderPath(string s3Path, bool preserveCase = false)
        {
            // Folder paths reuse file-path conditioning and then make sure there is a trailing
            // "/", which S3 prefix listing relies on.
            string resultPath = this.DetermineS3FilePath(s3Path, preserveCase);

            if (!resultPath.EndsWith("/"))
            {
                resultPath += "/";
            }

            return resultPath;
        }

        /// <summary>
        /// Determines an s3 path that conforms with a file relative path (starting with a '/', not containing the contentstore root and if in global-web not containing the BVID)
        /// </summary>
        /// <param name="s3Path">The s3 path to convert to a relative path</param>
        private string DetermineFileKeyPath(string s3Path, bool preserveCase = false)
        {
            // A leading "/" is added so the content store root can be stripped as a prefix.
            if (!s3Path.StartsWith("/") && !s3Path.StartsWith(@"\"))
            {
                s3Path = "/" + s3Path;
            }

            if (!preserveCase)
            {
                return FileLocations.ConditionUrlStemUnescape(Win32.StripPathPrepend(this.ContentStoreRoot, s3Path));
            }
            else
            {
                return FileLocations.ConditionUrlStemPreserveCaseUnescape(Win32.StripPathPrepend(this.ContentStoreRoot, s3Path));
            }
        }

        /// <summary>
        /// Determines an s3 path that conforms with a folder-file relative path (starting with a '/', not containing the contentstore root and if in globalweb not containing the BVID)
        /// </summary>
        /// <param name="s3Path">The s3 path to convert to a relative path</param>
        private string DetermineFolderKeyPath(string s3Path, bool preserveCase = false)
        {
            string folderKeyPath = this.DetermineFileKeyPath(s3Path, preserveCase);

            if (!folderKeyPath.EndsWith("/"))
            {
                folderKeyPath += "/";
            }

            return folderKeyPath;
        }
        #endregion

        private List<S3ObjectVersion> GetObjectVersions(string objectKey)
        {
            return S3Wrapper.GetObjectVersions(this.s3Client, this.BucketName, this.DetermineS3FilePath(objectKey, this.PreserveCase));
        }

        /// <summary>
        /// Bulk delete on all versions of an object specific versions of an object.
        /// Will delete the object name that is supplied to it regardless of being the ObjectKey property of the S3ObjectVersion
        /// </summary>
        /// <param name="objectVersions">Versions of objects to be deleted.</param>
        private void DeleteObjectVersions(IEnumerable<S3ObjectVersion> objectVersions)
        {
            // Every key is checked before any delete is sent, so one bad key stops the whole
            // batch.
            if (objectVersions != null)
            {
                foreach (S3ObjectVersion objectVersion in objectVersions)
                {
                    ChkArg.IsNotNullOrEmpty(objectVersion.Key, "Cannot delete top-level object");
                    ChkArg.AreNotEqual("/", objectVersion.Key, "Cannot delete top-level object");
                    ChkArg.AreNotEqual("\\", objectVersion.Key, "Cannot delete top-level object");
                }
            }

            S3Wrapper.DeleteObjectVersions(this.s3Client, this.BucketName, objectVersions, false);
        }

        protected override void CleanupDisposableObjects()
        {
            s3Client.Dispose();
        }

        protected override void CleanupUnmanagedResources()
        {
        }

        /// <summary>
        /// Shared by every instance. Once the collected list reaches this size, the next page
        /// request is refused and the enumeration throws.
        /// </summary>
        protected static int MaxEnumerationResults { get; } = 50000;
    }
}
