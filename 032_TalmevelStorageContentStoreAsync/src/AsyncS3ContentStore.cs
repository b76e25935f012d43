using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Amazon.S3;
using Amazon.S3.Model;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Settings;
using Talmevel.Shared.Locations;
using Talmevel.Storage.S3;
using Talmevel.Log.Application;
using Amazon.S3.Util;
using Talmevel.Storage.ContentStore.Common.ColdStorage;
using Talmevel.Storage.Scratch;
using System.Net;
using Amazon.S3.Transfer;
using Amazon;
using Amazon.Glacier;
using Amazon.Glacier.Model;
using Talmevel.Cloud.Common.Aws;

namespace Talmevel.Storage.ContentStore.Async
{
	/// <summary>
	/// AWS S3 based implementation of a ContentStore
	/// This implementation expects a path in contentStoreArguments such that the first segment of the path
	/// will be the name of an S3 bucket. Following that the remainder of the path will be the root path to be used by the ContentStore.
	/// Path is taken from config unless present in contentStoreArguments
	/// </summary>
	public class AsyncS3ContentStore : AsyncContentStoreBase, IWebAccessibleContentStore, IAsyncColdStorageContentStore
	{
		/// <summary>
		/// Every request, copy, restore and tag call goes through this one client, and
		/// CleanupDisposableObjects disposes it.
		/// </summary>
		private AmazonS3Client s3Client;
		/// <summary>
		/// Used only for the provisioned-capacity calls. Restores go through the S3 client instead.
		/// </summary>
		private AmazonGlacierClient glacierClient;

		/// <summary>
		/// This starts as Private and is replaced by the ContentStoreType setter. Every put, folder
		/// creation, single-part copy, multipart copy and combine sends the ACL that is current at
		/// the time of the call.
		/// </summary>
		private S3CannedACL acl = S3CannedACL.Private;
		/// <summary>
		/// The setter keeps this field in step with acl and AdditionalHeaders. BucketName and
		/// ContentStoreRoot read it on every access to choose which configured root to split.
		/// </summary>
		private ContentStoreType contentStoreType;

		/// <summary>
		/// Only exposed for unit testing.
		/// This will be false for all production instances of AsyncS3ContentStore. 
		/// </summary>
		protected internal bool AllowTopLevelContentStoreRoot { get; set; }

		/// <summary>
		/// internal accessor for aws access key ID. 
		/// </summary>
		/// <param name="contentStoreArguments"></param>
		/// <returns></returns>
		internal static string GetAWSAccessKeyID(ContentStoreArguments contentStoreArguments)
		{
			// An empty key is logged but still returned, so the caller decides whether the client
			// can be built.
			if (string.IsNullOrWhiteSpace(contentStoreArguments.Username))
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_EmptyContentStoreUsername);
			}
			return contentStoreArguments.Username;
		}

		/// <summary>
		/// internal accessor for aws access key password. 
		/// </summary>
		/// <param name="contentStoreArguments"></param>
		/// <returns></returns>
		internal static string GetAWSSecretAccessKey(ContentStoreArguments contentStoreArguments)
		{
			// An empty secret is logged but still returned, as with the access key ID.
			if (string.IsNullOrWhiteSpace(contentStoreArguments.Password))
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_EmptyContentStorePassword);
			}
			return contentStoreArguments.Password;
		}

		/// <summary>
		/// Accessor for the name of the bucket of the S3ContentStore
		/// </summary>
		protected string BucketName
		{
			get
			{
				string bucketName;
				string unusedContentStoreRoot;
				// The value is worked out again on every access from ContentStoreArgs and the
				// current contentStoreType, so changing the type changes the bucket. The split
				// throws if no bucket name can be found.
				SplitContentStoreArgumentsPath(this.ContentStoreArgs, out bucketName, out unusedContentStoreRoot);
				return bucketName;
			}
		}


		/// <summary>
		/// Accessor for the rootpath of the S3ContentStore (will not include the name of the bucket)
		/// </summary>
		public override string ContentStoreRoot
		{
			get
			{
				string unusedBucketName;
				string contentStoreRoot;
				// The root keeps the leading slash from the configured path, for example "/video",
				// or "" for an Archive store with no configured root.
				SplitContentStoreArgumentsPath(this.ContentStoreArgs, out unusedBucketName, out contentStoreRoot);
				return contentStoreRoot;
			}
		}

		/// <summary>
		/// Exposes the additional headers for the content store
		/// </summary>
		public WebHeaderCollection AdditionalHeaders { get; private set; }

		/// <summary>
		/// Sets the acl and AdditionalHeaders based on the content store type
		/// </summary>
		/// <exception cref="NotSupportedException">If the content store type has not been accounted for</exception>
		public override ContentStoreType ContentStoreType
		{
			get
			{
				return contentStoreType;
			}

			set
			{
				// The type is stored before the switch, so an unsupported value is still kept even
				// though the setter then throws.
				contentStoreType = value;
				switch (value)
				{
					case ContentStoreType.FileServerMedia:
						// Public types get public-read objects and a shared cache header.
						// PublicMaxAge of 2 days gives "max-age=172800".
						acl = S3CannedACL.PublicRead;
						// This calls Add on the shared collection rather than Set, and
						// AdditionalHeaders must already exist, which the constructor ensures.
						AdditionalHeaders.Add(HttpRequestHeader.CacheControl, string.Format("max-age={0}", (long)PublicMaxAge.TotalSeconds));
						break;
					case ContentStoreType.Data:
						acl = S3CannedACL.Private;
						break;
					case ContentStoreType.Log:
						acl = S3CannedACL.Private;
						break;
					case ContentStoreType.Download:
						acl = S3CannedACL.PublicRead;
						AdditionalHeaders.Add(HttpRequestHeader.CacheControl, string.Format("max-age={0}", (long)PublicMaxAge.TotalSeconds));
						break;
					case ContentStoreType.Archive:
						acl = S3CannedACL.Private;
						break;
					default:
						throw new NotSupportedException("Unsupported ContentStoreType");
				}
			}
		}

		/// <summary>
		/// This property represents whether the content store should preserve the case of object keys or convert them to lower-case.
		/// When true, do not lowercase the value of <see cref="ObjectInfo.ObjectKey" />.
		/// Defaults to false for backwards compatibility with existing implementations.
		/// </summary>
		public override bool PreserveCase { get; set; }

		/// <inheritdoc />
		public bool SupportsProvisionedCapacity
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// compile-time control of maximum enumeration results for a given S3 / S3 compatible store
		/// </summary>
		protected static int MaxEnumerationResults { get; } = 50000;

		/// <summary>
		/// 2 days public cache time
		/// </summary>
		public static readonly TimeSpan PublicMaxAge = TimeSpan.FromDays(2);

		/// <summary>
		/// 5 minutes default presigned url timespan
		/// </summary>
		public static readonly TimeSpan DefaultAccessWindow = TimeSpan.FromMinutes(5);

		/// <summary>
		/// Multiple files that are larger than this (in bytes) cannot be copied and must be multi-part copies.
		/// </summary>
		private const long MinSizeToDoMultipartCopy = 1024 * 1024 * 40;

		public AsyncS3ContentStore(ContentStoreArguments contentStoreArguments) : base(contentStoreArguments)
		{
			this.s3Client = S3ClientHelpers.Instance.CreateS3Client(contentStoreArguments);
			this.glacierClient = GlacierClientHelpers.Instance.CreateGlacierClient(contentStoreArguments);

			// This must be created here, before the ContentStoreType setter runs, because that
			// setter adds to it.
			AdditionalHeaders = new WebHeaderCollection();
			PreserveCase = false;
		}

		public override async Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			Stream streamResult = null;

			// Each attempt overwrites streamResult, so the stream returned is the one from the
			// attempt that succeeded. After the last failure, the final exception is wrapped in an
			// ApplicationException.
			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
					async () =>
					{
						streamResult = await GetObjectWithoutRetryAsync(objectKey, cancellationToken).ConfigureAwait(false);
					},
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
					SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetObject_Stream_Exception, lastException, objectKey);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_GetObject_Stream_Exception.Message, objectKey), lastException);
			}

			return streamResult;
		}

		public override async Task<Stream> GetObjectWithoutRetryAsync(string objectKey, CancellationToken cancellationToken)
		{
			try
			{
				// The TransferUtility only wraps the shared s3Client. Disposing it here ends the
				// helper, not the store's client.
				using var transferClient = new TransferUtility(s3Client);
				var request = new TransferUtilityOpenStreamRequest
				{
					BucketName = BucketName,
					Key = DetermineS3FilePath(objectKey, PreserveCase),
				};
				return await transferClient.OpenStreamAsync(request, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetObjectWithoutRetry_Stream_Exception, ex, objectKey);
				throw;
			}
		}

		public override async Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
					async () =>
					{
						await GetObjectWithoutRetryAsync(objectKey, localPath, cancellationToken).ConfigureAwait(false);
					},
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
					SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception, lastException, objectKey, localPath);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_GetObject_LocalPath_Exception.Message, objectKey, localPath), lastException);
			}
		}

		public override async Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			// This starts empty so the catch block can tell whether the failure came from working
			// out the path or from the download itself.
			string s3Path = string.Empty;
			try
			{
				s3Path = DetermineS3FilePath(objectKey, PreserveCase);

				using var transferClient = new TransferUtility(s3Client);
				var request = new TransferUtilityDownloadRequest
				{
					BucketName = BucketName,
					Key = s3Path,
					FilePath = localPath,
				};
				await transferClient.DownloadAsync(request, cancellationToken).ConfigureAwait(false);
				return;
			}
			catch (Exception ex)
			{
				string limitedLogInfo;
				//s3Path is empty when determining it failed
				if (string.IsNullOrWhiteSpace(s3Path))
				{
					//We don't want to create a full s3 path as this will be longer than the path with which the application is concerned.
					//This concession is due to the different host available when downloading locally.
					limitedLogInfo = "bucket: " + BucketName + ", contentStoreRoot:" + ContentStoreRoot + ", objectKey:" + objectKey;
				}
				else
				{
					// Once the path is known, the log shows the exact bucket and key that failed.
					limitedLogInfo = "s3://" + BucketName + "/" + s3Path;
				}
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetObjectWithoutRetry_LocalPath_Exception, ex, limitedLogInfo, localPath);
				throw;
			}
		}

		public override async Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await AsyncS3Wrapper.PutObjectAsync(
				s3Client,
				acl,
				this.AdditionalHeaders,
				BucketName,
				DetermineS3FilePath(objectKey, PreserveCase),
				localPath,
				false,
				SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
				SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval,
				cancellationToken).ConfigureAwait(false);
		}

		public async Task PutObjectAsync(string objectKey, string localPath, Dictionary<string, string> requestHeaderOverrides, CancellationToken cancellationToken)
		{
			WebHeaderCollection headers = null;
			// A null or empty override set falls through to the store's shared headers unchanged.
			if (requestHeaderOverrides != null && requestHeaderOverrides.Any())
			{
				// The headers are copied into a fresh collection so the per-call overrides never
				// change the AdditionalHeaders shared by later calls.
				headers = new WebHeaderCollection();
				headers.Add(this.AdditionalHeaders);
				foreach (var req in requestHeaderOverrides)
				{
					// Set replaces any store default with the same name, so an override wins over,
					// for example, the Cache-Control header from the type setter.
					headers.Set(req.Key, req.Value);
				}
			}

			await AsyncS3Wrapper.PutObjectAsync(
				s3Client,
				acl,
				headers ?? this.AdditionalHeaders,
				BucketName,
				DetermineS3FilePath(objectKey, PreserveCase),
				localPath,
				false,
				SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
				SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval,
				cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public override async Task PutObjectAsync(
			string objectKey,
			Stream data,
			CancellationToken cancellationToken)
		{
			// No cache override and no flush, so the store's default headers apply.
			await PutObjectAsync(objectKey, data, null, false, cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public override async Task PutObjectAsync(
			string objectKey,
			Stream data,
			TimeSpan? cacheMaxAge,
			bool flush,
			CancellationToken cancellationToken)
		{
			// default leaves warningDuration null.
			await PutObjectAsync(objectKey, data, cacheMaxAge, flush, default, cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public override async Task PutObjectAsync(
			string objectKey,
			Stream data,
			TimeSpan? cacheMaxAge,
			bool flush,
			TimeSpan? warningDuration,
			CancellationToken cancellationToken)
		{
			WebHeaderCollection headers = null;
			if (cacheMaxAge != null)
			{
				// This uses a per-call copy, as in the dictionary overload, so the shared headers
				// stay untouched.
				headers = new WebHeaderCollection();
				headers.Add(this.AdditionalHeaders);
				// TotalSeconds is a double. A 1-hour max age gives "max-age=3600", but a
				// fractional value keeps its decimals in the header.
				headers.Set(HttpRequestHeader.CacheControl, string.Format("max-age={0}", cacheMaxAge.Value.TotalSeconds));
			}

			await AsyncS3Wrapper.PutObjectFromStreamAsync(
				s3Client,
				acl,
				headers ?? this.AdditionalHeaders,
				BucketName,
				DetermineS3FilePath(objectKey, PreserveCase),
				data,
				false,
				SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
				SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval,
				warningDuration,
				cancellationToken).ConfigureAwait(false);
		}

		public override async Task<bool> FolderExistsAsync(string folderKey, CancellationToken token)
		{
			bool result = false;
			ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");
			ChkArg.IsNotNull(token, "token");

			token.ThrowIfCancellationRequested();
			var folderPath = DetermineS3FolderPath(folderKey, PreserveCase);

			// One key is enough to answer "does anything exist under this prefix".
			var request = new Amazon.S3.Model.ListObjectsV2Request()
			{
				BucketName = BucketName,
				MaxKeys = 1,
				Prefix = folderPath,
			};

			// This call is retried through the shared Polly policy, not LanguageHelpers like the
			// other calls.
			var listResponse = await RetryBulkheadPolicy.AsyncPolicy.ExecuteAsync(async () =>
			{
				return await this.s3Client.ListObjectsV2Async(request, token).ConfigureAwait(false);
			}).ConfigureAwait(false);

			if (listResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
			{
				// An object or a common prefix under the path both count. With no delimiter set,
				// nested content shows up as S3Objects.
				result = (listResponse.S3Objects?.Any() ?? false) || (listResponse.CommonPrefixes?.Any() ?? false);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public override async Task<bool> FileExistsAsync(string fileKey, CancellationToken token)
		{
			ChkArg.IsNotNullOrEmpty(fileKey, "fileKey");
			ChkArg.IsNotNull(token, "token");

			token.ThrowIfCancellationRequested();

			// The S3 content store does not support folder like entries
			// so if an entry does not exist, assume it is a folder and return false
			// to prevent two network operations
			if (FileLocations.IsS3FolderObjectKey(fileKey))
			{
				return false;
			}
			// Any non-null info counts as existing. Metadata failures after all retries surface as
			// an ApplicationException, not as false.
			return await GetObjectInfoAsync(fileKey, token).ConfigureAwait(false) != null;
		}

		public override async Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken)
		{
			ObjectInfo result;

			// The S3 content store does not support folder like entries
			// so assume it is a folder if object key has a folder like name.
			if (FileLocations.IsS3FolderObjectKey(objectKey))
			{
				var itemExists = await FolderExistsAsync(
						objectKey,
						cancellationToken).ConfigureAwait(false);

				// No folder marker is needed. Any object under the prefix makes the folder exist.
				if (itemExists)
				{
					result = new ObjectInfo(objectKey, true);
				}
				else
				{
					result = null;
				}
			}
			else
			{
				GetObjectMetadataResponse metadataResponse = await this.GetS3ObjectMetadataAsync(objectKey, cancellationToken).ConfigureAwait(false);

				if (metadataResponse == null)
				{
					result = null;
				}
				else
				{
					// LastModified is converted to UTC so callers compare times in a single zone.
					result = new ObjectInfo(objectKey, false, metadataResponse.ContentLength, metadataResponse.LastModified?.ToUniversalTime());
				}
			}
			return result;
		}

		protected async Task<GetObjectMetadataResponse> GetS3ObjectMetadataAsync(string objectKey, CancellationToken cancellationToken)
		{
			string s3Path = DetermineS3FilePath(objectKey, PreserveCase);

			GetObjectMetadataResponse response = null;
			// The response is captured from the successful attempt. A null response is passed
			// through, and callers treat it as a missing object.
			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
					async () =>
					{
						response = await AsyncS3Wrapper.GetObjectMetadataAsync(s3Client, BucketName, s3Path, cancellationToken).ConfigureAwait(false);
					},
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
					SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetObjectInfo_Exception, lastException, objectKey);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_GetObjectInfo_Exception.Message, objectKey), lastException);
			}

			return response;
		}

		public override async Task<bool> CreateFolderAsync(string folderKey, CancellationToken token)
		{
			ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");
			ChkArg.IsNotNull(token, "token");

			token.ThrowIfCancellationRequested();

			// The folder path is slash-terminated, so the marker object stored is the key ending
			// in "/".
			return await AsyncS3Wrapper.CreateFolderAsync(s3Client, acl, this.AdditionalHeaders, BucketName, DetermineS3FolderPath(folderKey, PreserveCase), token).ConfigureAwait(false);
		}

		protected override Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subfolderKey, bool recursive, CancellationToken cancellationToken)
		{
			// The enumeration is split across lines here: the true and null go to the overload
			// below, matching its parameters by position.
			return EnumerateSubFolderAsync(subfolderKey, recursive, true, null, cancellationToken);
		}

		protected override async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subfolderKey, bool recursive, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken)
		{
			List<ObjectInfo> result = null;

			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
					async () =>
					{
						// The list and the seen-keys set are rebuilt inside each attempt, so a
						// retried listing does not keep entries from a failed one.
						result = new List<ObjectInfo>();

						string s3FolderPath = DetermineS3FolderPath(subfolderKey, PreserveCase);

						HashSet<string> objectKeysEncountered = new HashSet<string>();
						// The enumerated folder itself is seeded as seen, so it is never reported
						// as one of its own children.
						objectKeysEncountered.Add(s3FolderPath);

						var request = new Amazon.S3.Model.ListObjectsV2Request()
						{
							BucketName = BucketName,
							Prefix = s3FolderPath,
						};
						if (!recursive)
						{
							// Without a delimiter the listing is recursive. With "/", deeper keys
							// collapse into CommonPrefixes, one level down.
							request.Delimiter = "/";
						}

						if (ignorableFolderObjectKeys != null)
						{
							ignorableFolderObjectKeys = ignorableFolderObjectKeys.Select((folder) => DetermineS3FolderPath(folder, PreserveCase));
						}

						bool isTruncated = true;

						while (isTruncated)
						{
							// Amazon only returns MaxEnumerationResults, if the folder contains MaxEnumerationResults + objects, a call to
							// EnumerateSubFolder will need to be made for each "page" (group of objects up to MaxEnumerationResults size)
							ChkExpect.IsLessThan(result.Count, AsyncS3ContentStore.MaxEnumerationResults,
								"MaxEnumerationResults exceeded. Please check desired folder ({0})", s3FolderPath);

							ListObjectsV2Response listResponse = await this.s3Client.ListObjectsV2Async(request, cancellationToken).ConfigureAwait(false);

							foreach (S3Object s3Object in listResponse.S3Objects ?? new List<S3Object>())
							{
								//Sometimes S3 likes to return keys that do not start with the prefix? 
								//I know... its weird. Just go with it.
								if (!s3Object.Key.StartsWith(s3FolderPath))
								{
									// This leaves the rest of this page unprocessed, not just the
									// one key. The prefix check stays in place because keys
									// outside the folder must not be turned into relative keys.
									break;
								}

								if (!s3Object.Key.IsInFolders(ignorableFolderObjectKeys))
								{
									// Keys ending in "/" are folder markers. Every other key is a
									// file.
									if (!(s3Object.Key.EndsWith("/")))
									{
										// This is a file
										result.Add(new ObjectInfo(
											DetermineFileKeyPath(s3Object.Key, PreserveCase),
											false,
											s3Object.Size ?? 0,
											s3Object.LastModified?.ToUniversalTime()));

										//add any folders that are represented due to file prefixing.
										result.AddRange(CreateEntitiesForObjectKeyPrefixes(s3Object.Key, s3FolderPath, objectKeysEncountered));
									}
									else
									{
										// This key is a folder key
										if (!objectKeysEncountered.Contains(s3Object.Key))
										{
											string folderKey = DetermineFolderKeyPath(s3Object.Key, PreserveCase);
											result.Add(new ObjectInfo(folderKey, true));
											objectKeysEncountered.Add(s3Object.Key);

											//add any folders that are represented due to file/folder prefixing.
											result.AddRange(CreateEntitiesForObjectKeyPrefixes(s3Object.Key, s3FolderPath, objectKeysEncountered));
										}
									}
								}
							}

							//process CommonPrefixes for leaf nodes that have no files.
							//eg.  Given a hierarchy: a/b/c/d/f.txt, a(folder) will only show up in common prefixes
							foreach (string commonPrefix in listResponse.CommonPrefixes ?? new List<string>())
							{
								if (!commonPrefix.IsInFolders(ignorableFolderObjectKeys))
								{
									if (!objectKeysEncountered.Contains(commonPrefix))
									{
										// Only non-recursive listings return common prefixes, and
										// the same seen-keys rule keeps them from repeating an
										// earlier entry.
										string folderKey = DetermineFolderKeyPath(commonPrefix, PreserveCase);
										result.Add(new ObjectInfo(folderKey, true));
										objectKeysEncountered.Add(commonPrefix);

										//add any folders that are represented due to file/folder prefixing.
										result.AddRange(CreateEntitiesForObjectKeyPrefixes(commonPrefix, s3FolderPath, objectKeysEncountered));
									}
								}
							}

							// check to see if all keys have been returned (will happen for large directories containing more than MaxEnumerationResults keys)
							if (listResponse.IsTruncated == true)
							{
								// The continuation token is carried on the reused request, so the
								// next loop pass fetches the following page.
								request.ContinuationToken = listResponse.NextContinuationToken;
							}

							isTruncated = listResponse.IsTruncated == true;

						}
					},
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
					SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_EnumerateSubFolder_Exception, lastException, subfolderKey, recursive);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_EnumerateSubFolder_Exception.Message, subfolderKey, recursive), lastException);
			}

			return result;
		}

		/// <summary>
		/// This function builds and returns ObjectInfo objects for every "folder" represented by a given objectKey.
		/// S3 thinks of everything as a flat list and so nested objects do not create folders of their own unless they
		/// specifically put in a '/' as their final character.  This makes it so that we need to look at prefixes of each
		/// objectKey to determine the presence of nested folders.  That is what this method does.
		/// eg.  objectKey of a/b/c/d/e/f.txt represents folders a, b, c, d, and e in addition to the file f.txt.
		/// </summary>
		/// <param name="objectKey">object key to parse for prefixes</param>
		/// <param name="folderToEnumerate">base folder we are enumerating.  Don't return folders higher than this in s3file hierarchy</param>
		/// <param name="keysProcessed">keys we have processed already.  Used to stop processing when we know we have already built this hierarchy</param>
		/// <returns>ObjectInfo objects for every folder represented by objectKey.</returns>
		private List<ObjectInfo> CreateEntitiesForObjectKeyPrefixes(string objectKey, string folderToEnumerate, HashSet<string> keysProcessed)
		{
			var result = new List<ObjectInfo>();
			// For example, "/video/a/b/c.txt" becomes "/video/a/b".
			string objectKeyPrefix = objectKey.Remove(objectKey.LastIndexOf("/"));
			if (objectKey.EndsWith("/"))
			{
				//remove the extra "folder name" that is appended to detect folder object keys
				objectKeyPrefix = objectKeyPrefix.Remove(objectKeyPrefix.LastIndexOf("/"));
			}

			//append a '/' for prefix processing (removed in pipeline).
			objectKeyPrefix += "/";

			//if the leaf folder has already been identified/processed, we can be assured that all objects created for it's prefixes
			//have already been handled properly.
			if (keysProcessed.Contains(objectKeyPrefix))
			{
				return result;
			}

			//build objects for the prefixes we may not have encountered yet
			do
			{
				//we are at the root or the folder we are enumerating.  Don't enumerate any higher.
				if (string.IsNullOrWhiteSpace(objectKeyPrefix) || string.Equals(folderToEnumerate, objectKeyPrefix))
				{
					break;
				}

				if (!keysProcessed.Contains(objectKeyPrefix))
				{
					result.Add(new ObjectInfo(
						DetermineFolderKeyPath(objectKeyPrefix, PreserveCase),
						true));
					keysProcessed.Add(objectKeyPrefix);
				}

				// A bare "/" has no parent. Emptying it ends the loop.
				if (string.Equals(objectKeyPrefix, "/"))
				{
					objectKeyPrefix = string.Empty;
				}
				else
				{
					// This strips the trailing slash and the last segment, then puts the slash
					// back. For example, "/video/a/b/" becomes "/video/a/". If that is the
					// enumerated folder, the next pass stops there.
					objectKeyPrefix = objectKeyPrefix.Remove(objectKeyPrefix.LastIndexOf("/"));
					objectKeyPrefix = objectKeyPrefix.Remove(objectKeyPrefix.LastIndexOf("/"));
					objectKeyPrefix += "/";
				}
			}
			while (!string.IsNullOrWhiteSpace(objectKeyPrefix));

			return result;
		}

		public override async Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			var sourcePath = DetermineS3FilePath(sourceKey, PreserveCase);
			var targetPath = DetermineS3FilePath(targetKey, PreserveCase);
			bool result = await InnerCopyObjectAsync(sourcePath, targetPath, BucketName, cancellationToken).ConfigureAwait(false);
			// A copy reported as done is confirmed by a fresh existence check on the target key.
			if (result)
			{
				result = await FileExistsAsync(targetKey, cancellationToken).ConfigureAwait(false);
			}

			return result;
		}

		/// <inheritdoc/>
		public override async Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken)
		{
			bool result = false;

			if (targetStore is ValidatedAsyncS3ContentStore destinationStoreValidated)
			{
				var sourcePath = DetermineS3FilePath(sourceKey, PreserveCase);
				// BaseStore is called without PreserveCase, so the target uses that method's
				// default casing whatever this store's setting is.
				var targetPath = destinationStoreValidated.BaseStore.DetermineS3FilePath(targetKey);
				var targetBucket = destinationStoreValidated.BaseStore.BucketName;
				// S3-to-S3 copies run server-side from this bucket into the target bucket, with no
				// local transfer.
				result = await InnerCopyObjectAsync(sourcePath, targetPath, targetBucket, cancellationToken).ConfigureAwait(false);
			}
			else
			{
				//Scratch spaces are per thread so create a new one for this thread's work
				using (ScratchSpace scratchSpace = new ScratchSpace())
				{
					// The scratch file is named after the source key and is removed when the
					// scratch space is disposed, after the upload ends.
					string localPath = scratchSpace.GetFullPath(sourceKey);
					await GetObjectAsync(sourceKey, localPath, cancellationToken).ConfigureAwait(false);

					//May need to set Content-Type response header depending on object type and other clients
					await targetStore.PutObjectAsync(targetKey, localPath, cancellationToken).ConfigureAwait(false);
				}
				// Both the download and the upload throw when they fail, so reaching this point
				// means the object was transferred.
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Attempt to copy from one S3 location to another with retries
		/// </summary>
		/// <param name="sourcePath">The source key to copy from</param>
		/// <param name="targetPath">The destination key to write to</param>
		/// <param name="targetBucket"></param>
		/// <param name="cancellationToken">cancellation token</param>
		/// <returns>Returns true if the copy was successful</returns>
		private async Task<bool> InnerCopyObjectAsync(string sourcePath, string targetPath, string targetBucket, CancellationToken cancellationToken)
		{
			bool result = false;

			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
					async () =>
					{
						// A missing source is returned as false rather than thrown, so it is not
						// retried. Any other failure is retried and then wrapped.
						result = await InnerCopyObjectWithoutRetry(sourcePath, targetPath, targetBucket, cancellationToken).ConfigureAwait(false);
					},
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
					SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_InnerCopyObject_Exception, lastException, sourcePath, targetPath);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_InnerCopyObject_Exception.Message, sourcePath, targetPath), lastException);
			}

			return result;
		}

		/// <summary>
		/// Attempt to copy from one S3 location to another
		/// </summary>
		/// <param name="sourcePath">The source key to copy from</param>
		/// <param name="targetPath">The destination key to write to</param>
		/// <param name="targetBucket"></param>
		/// <param name="cancellationToken">cancellation token</param>
		/// <returns></returns>
		private async Task<bool> InnerCopyObjectWithoutRetry(string sourcePath, string targetPath, string targetBucket, CancellationToken cancellationToken)
		{
			bool success = false;

			try
			{
				GetObjectMetadataRequest metadataRequest = new GetObjectMetadataRequest()
				{
					BucketName = BucketName,
					Key = sourcePath
				};

				GetObjectMetadataResponse metadataResponse = await s3Client.GetObjectMetadataAsync(metadataRequest, cancellationToken).ConfigureAwait(false);
				long objectSize = metadataResponse.ContentLength;

				// For example, a 10 MB object takes one CopyObject call, while a 100 MB object is
				// copied in parts.
				if (objectSize < MinSizeToDoMultipartCopy) // less than 40MB
				{
					await SinglePartCopyObject(sourcePath, targetPath, targetBucket, cancellationToken).ConfigureAwait(false);
				}
				else // at least 40MB
				{
					await MultiPartCopyObject(sourcePath, targetPath, targetBucket, objectSize, cancellationToken).ConfigureAwait(false);
				}

				success = true;
			}
			catch (AmazonS3Exception e)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_InnerCopyObjectWithoutRetry_AmazonS3Exception, e, sourcePath, targetPath, e.StatusCode);
				if (e.StatusCode == HttpStatusCode.NotFound)
				{
					// Returning false, rather than throwing, lets callers such as CopyFolderAsync
					// log and carry on with the next object.
					success = false;
				}
				else
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_InnerCopyObjectWithoutRetry_Exception, ex, sourcePath, targetPath);
				throw;
			}

			return success;
		}

		/// <summary>
		/// Copy the object using singlepart calls
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="targetPath"></param>
		/// <param name="targetBucket"></param>
		/// <param name="cancellationToken"></param>
		private async Task SinglePartCopyObject(string sourcePath, string targetPath, string targetBucket, CancellationToken cancellationToken)
		{
			try
			{
				var request = new CopyObjectRequest()
				{
					DestinationBucket = targetBucket,
					SourceBucket = BucketName,
					SourceKey = sourcePath,
					DestinationKey = targetPath,
					CannedACL = acl,
					ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetPath)),
					MetadataDirective = S3MetadataDirective.REPLACE,

					// This helper is to encrypt the destination with SSE-S3.
					// S3 will manage the encryption keys.
					ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
				};

				await this.s3Client.CopyObjectAsync(request, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_SinglePartCopyObject_Exception, ex, sourcePath, targetPath);
				throw;
			}
		}

		/// <summary>
		/// Copy the object to its new location using multipart copy
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="targetPath"></param>
		/// <param name="targetBucket"></param>
		/// <param name="objectSize"></param>
		/// <param name="cancellationToken"></param>
		private async Task MultiPartCopyObject(string sourcePath, string targetPath, string targetBucket, long objectSize, CancellationToken cancellationToken)
		{
			string uploadId;
			List<CopyPartResponse> copyResponses;
			try
			{
				copyResponses = new List<CopyPartResponse>();

				InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest()
				{
					BucketName = targetBucket,
					Key = targetPath,
					CannedACL = acl,
					ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetPath)),

					// This helper is to encrypt the destination with SSE-S3.
					// S3 will manage the encryption keys.
					ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
				};

				InitiateMultipartUploadResponse initResponse = await s3Client.InitiateMultipartUploadAsync(initiateRequest, cancellationToken).ConfigureAwait(false);
				uploadId = initResponse.UploadId;

				// Setup information required to do multipart copy
				var chunkSize = objectSize >= SettingsProvider<Settings>.Default.LargeFileCutoverSize ? SettingsProvider<Settings>.Default.LargeFileMultiPartSize : SettingsProvider<Settings>.Default.SmallFileMultiPartSize;
				long filePosition = 0;
				var copyPartRequests = new List<CopyPart>();
				// Part numbers start at 1. The offsets are inclusive. For example, 100 bytes with
				// a 40-byte chunk gives parts 1:0-39, 2:40-79 and 3:80-99.
				for (int i = 1; filePosition < objectSize; i++)
				{
					long endingOffset = filePosition + (chunkSize - 1);
					if (endingOffset >= objectSize)
					{
						// This clamps the last part to the final byte, so it may be shorter than
						// chunkSize.
						endingOffset = objectSize - 1;
					}

					copyPartRequests.Add(new CopyPart() { partNumber = i, startingOffset = filePosition, endingOffset = endingOffset });

					filePosition += chunkSize;
				}

				// All parts are copied at the same time, so the order of entries in copyResponses
				// is not the part order. Each PartETag carries its own part number from the
				// response.
				await Task.WhenAll(copyPartRequests.Select(async (CopyPart part) =>
				{
					var copyRequest = new CopyPartRequest()
					{
						DestinationBucket = targetBucket,
						DestinationKey = targetPath,
						SourceBucket = BucketName,
						SourceKey = sourcePath,
						UploadId = uploadId,
						FirstByte = part.startingOffset,
						LastByte = part.endingOffset,
						PartNumber = part.partNumber,
					};

					// This starts as a failure code, so a part that never records a status is
					// treated as failed below.
					HttpStatusCode status = HttpStatusCode.InternalServerError;
					await LanguageHelpers.ExecuteWithRetryAsync(async () =>
					{
						CopyPartResponse copyResponse = await s3Client.CopyPartAsync(copyRequest, cancellationToken).ConfigureAwait(false);
						// Only unexpected codes throw, and so are retried, up to 3 times with a
						// 1-second wait. A 404 or 403 is not retried.
						if (copyResponse.HttpStatusCode != System.Net.HttpStatusCode.OK
						   && copyResponse.HttpStatusCode != System.Net.HttpStatusCode.NotFound
						   && copyResponse.HttpStatusCode != System.Net.HttpStatusCode.Forbidden)
						{
							//throw so we can retry
							throw new Exception();
						}

						if (copyResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
						{
							// The part lambdas run concurrently and List is not thread-safe.
							lock (copyResponses)
							{
								copyResponses.Add(copyResponse);
							}
						}

						status = copyResponse.HttpStatusCode;
					}, 3, TimeSpan.FromSeconds(1)).ConfigureAwait(false);

					if (status != HttpStatusCode.OK)
					{
						// A 404 or 403 part ends here. Any failed part faults WhenAll and skips
						// the complete call.
						throw new Exception($"CopyPart error: part={part.partNumber},statusCode={status}");
					}
				})).ConfigureAwait(false);

				// Complete multipart copy
				CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest()
				{
					BucketName = targetBucket,
					Key = targetPath,
					UploadId = initResponse.UploadId,
					PartETags = new List<PartETag>(copyResponses.Select(r => new PartETag(r.PartNumber.Value, r.ETag))),
				};
				await s3Client.CompleteMultipartUploadAsync(completeRequest, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_MultiPartCopyObject_Exception, ex, sourcePath, targetPath, objectSize);
				throw;
			}
		}

		private class CopyPart
		{
			public int partNumber;
			public long startingOffset;
			public long endingOffset;
		}

		/// <summary>
		/// Returns a bool representing whether the object was deleted.
		/// Returns false when the objectKey is not defined.
		/// Throws an ApplicationException under unexpected circumstances.
		/// </summary>
		public override async Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await DeleteObjectAsync(objectKey, false, cancellationToken).ConfigureAwait(false);

		}

		public override async Task<bool> DeleteObjectAsync(string objectKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			// Empty keys and "/" or "\" are refused, since they would resolve to the store root
			// itself.
			ChkArg.IsNotNullOrEmpty(objectKey, "Cannot delete top-level object");
			ChkArg.AreNotEqual("/", objectKey, "Cannot delete top-level object");
			ChkArg.AreNotEqual(@"\", objectKey, "Cannot delete top-level object");

			return await AsyncS3Wrapper.DeleteObjectAsync(
				s3Client,
				BucketName,
				DetermineS3FilePath(objectKey, PreserveCase),
				deleteAllFileVersions,
				SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
				SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval,
				cancellationToken).ConfigureAwait(false);

		}

		/// <summary>
		/// Move a single object. Destination object cannot already exist.
		/// Returns a bool representing whether the object was moved.
		/// Throws an ApplicationException under unexpected circumstances.
		/// </summary>
		public override async Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNullOrEmpty(sourceKey, "Cannot move top-level object");
			ChkArg.AreNotEqual("/", sourceKey, "Cannot move top-level object");
			ChkArg.AreNotEqual(@"\", sourceKey, "Cannot move top-level object");

			bool success = false;
			var sourcePath = DetermineS3FilePath(sourceKey, PreserveCase);
			var targetPath = DetermineS3FilePath(targetKey, PreserveCase);
			// The existence check inside the copy must succeed before the source may be deleted.
			success = await CopyObjectAsync(sourceKey, targetKey, cancellationToken).ConfigureAwait(false);
			// Keys that condition to the same S3 path, for example when they differ only in case
			// and case is not preserved, were copied onto themselves. Deleting the source here
			// would delete the only copy.
			if (success && !string.Equals(sourcePath, targetPath, StringComparison.Ordinal))
			{
				success = await DeleteObjectAsync(sourceKey, cancellationToken).ConfigureAwait(false);
			}
			return success;
		}

		/// <summary>
		/// Copy a folder and all of its contents to the target folder. Target folder cannot already exist.
		/// Returns the number of objects that were copied.
		/// </summary>
		public override async Task<long> CopyFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			long objectCount = 0;

			// Folder entries and files are handled at the same time, so the order in which they
			// are created is not guaranteed.
			await Task.WhenAll((await EnumerateSubFolderAsync(sourceFolder, true, cancellationToken).ConfigureAwait(false)).Select(async (ObjectInfo info)=>
			{
				// The target key is the source entry's path relative to sourceFolder, placed under
				// targetFolder.
				string destinationKey = PathHelpers.PathCombine(targetFolder, PathHelpers.StripPathPrepend(sourceFolder, info.ObjectKey));

				if (info.IsFile)
				{
					bool success = await CopyObjectAsync(info.ObjectKey, destinationKey, cancellationToken).ConfigureAwait(false);
					if (success)
					{
						// The counter is updated from concurrent lambdas, so it must be atomic.
						Interlocked.Increment(ref objectCount);
					}
					else
					{
						ApplicationLogger.LogSafe(
							EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed,
							sourceFolder,
							targetFolder,
							info.ObjectKey);
					}
				}
				else
				{
					bool success = await CreateFolderAsync(destinationKey, cancellationToken).ConfigureAwait(false);
					if (success)
					{
						Interlocked.Increment(ref objectCount);
					}
					else
					{
						ApplicationLogger.LogSafe(
							EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed,
							sourceFolder,
							targetFolder,
							info.ObjectKey);
					}
				}
			})).ConfigureAwait(false);

			return objectCount;
		}


		/// <summary>
		/// Delete all objects of a folder and all of its contents.
		/// Returns the number of objects that were deleted.
		/// </summary>
		public override async Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken)
		{
			return await DeleteFolderAsync(folderKey, false, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Delete all objects of a folder and all of its contents.
		/// Returns the number of objects that were deleted.
		/// </summary>
		public override async Task<long> DeleteFolderAsync(string folderKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			long result = 0;
			ChkArg.IsNotNullOrEmpty(folderKey, "Cannot delete top-level object");
			ChkArg.AreNotEqual("/", folderKey, "Cannot delete top-level object");
			ChkArg.AreNotEqual(@"\", folderKey, "Cannot delete top-level object");

			// berate any folder paths that would otherwise be translated and used to access the root directory
			// ref: https://serverfault.com/questions/613934/what-are-the-names-of-folders-that-expand-to-the-parent-directory-in-linux
			foreach (string literalfolder in DetermineS3FilePath(folderKey, PreserveCase).Split('/'))
			{
				ChkArg.IsTrue(!string.Equals(".", literalfolder) && !string.Equals("..", literalfolder), "Invalid s3 folder name in folderKey ({0}). Folder name cannot be \".\" or \"..\"", folderKey);
			}

			List<ObjectInfo> objectInfos = (await EnumerateSubFolderAsync(folderKey, true, cancellationToken).ConfigureAwait(false)).ToList();

			//get the result of just the files being deleted. Then delete the folder.
			(var deletionSuccessful, var failedKeys) = await DeleteObjectsAsync(objectInfos.Where(obj => obj.IsFile).Select(o => o.ObjectKey), cancellationToken).ConfigureAwait(false);

			if (deletionSuccessful)
			{
				// The count includes the folder entries from the enumeration, not only the deleted
				// files.
				result = objectInfos.Count();

				// Folder marker objects, counted above, are deleted where present.
				foreach (var folderInfo in objectInfos.Where(obj => !obj.IsFile))
				{
					await AsyncS3Wrapper.DeleteObjectAsync(s3Client, BucketName, DetermineS3FolderPath(folderInfo.ObjectKey, PreserveCase), deleteAllFileVersions,
						SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount, SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval, cancellationToken).ConfigureAwait(false);
				}

				//The specification only mentions a status code of 204 when using DeleteObjectVersions, but it seems to work on deleting folders
				//as well.
				if (await AsyncS3Wrapper.DeleteObjectAsync(s3Client, BucketName, DetermineS3FolderPath(folderKey, PreserveCase), deleteAllFileVersions,
					SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount, SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval, cancellationToken).ConfigureAwait(false))
				{
					result += 1;
				}
			}
			else
			{
				string output = string.Join(",", failedKeys);
				throw new Exception($"Could not delete folder. One or more subkey failed to delete.Folder Object Key: {folderKey}, Failed Deletions: {output}");
			}

			return result;
		}

		/// <summary>
		/// Move a folder and all of its contents to the target folder. Target folder cannot already exist.
		/// Returns the number of objects that were moved.
		/// </summary>
		public override async Task<long> MoveFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNullOrEmpty(sourceFolder, "Cannot move top-level object");
			ChkArg.AreNotEqual("/", sourceFolder, "Cannot move top-level object");
			ChkArg.AreNotEqual(@"\", sourceFolder, "Cannot move top-level object");

			long sourceCount = (await EnumerateSubFolderAsync(sourceFolder, true, cancellationToken).ConfigureAwait(false)).LongCount();
			long objectCount = await CopyFolderAsync(sourceFolder, targetFolder, cancellationToken).ConfigureAwait(false);
			// The source is deleted only when every object was copied and the conditioned S3
			// folder paths differ.
			if (!string.Equals(DetermineS3FolderPath(sourceFolder, PreserveCase), DetermineS3FolderPath(targetFolder, PreserveCase), StringComparison.Ordinal) && objectCount > 0 && objectCount == sourceCount)
			{
				await DeleteFolderAsync(sourceFolder, cancellationToken).ConfigureAwait(false);
			}
			return objectCount;
		}

		/// <summary>
		/// Combines two or more objects into a single object. The source key files will be unchanged.
		/// The targetKey cannot already exist.
		/// Returns the tag generated for the newly created object.
		/// </summary>
		/// <param name="sourceKeys">Non-null collection of non-null keys.</param>
		/// <param name="targetKey">Non-null target key.</param>
		public override async Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(sourceKeys, "sourceKeys must not be null.");
			ChkArg.IsNotNullOrEmpty(targetKey, "targetKey must be defined.");
			ChkArg.IsTrue(sourceKeys.Any(), "There must be at least one source key.");
			sourceKeys.ForEach(sourceKey => ChkArg.IsNotNullOrEmpty(sourceKey, "sourceKey must be defined."));

			try
			{
				targetKey = DetermineS3FilePath(targetKey, PreserveCase);
				// The keys are mapped lazily. They are only read once, in the loop that builds the
				// part requests.
				var fullSourceKeys = sourceKeys.Select(key => DetermineS3FilePath(key, PreserveCase));

				//Get the upload ID
				InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest()
				{
					BucketName = BucketName,
					Key = targetKey,
					CannedACL = acl,
					ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(targetKey)),

					// This helper is to encrypt the destination with SSE-S3.
					// S3 will manage the encryption keys.
					ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
				};
				InitiateMultipartUploadResponse initResponse = await s3Client.InitiateMultipartUploadAsync(initiateRequest, cancellationToken).ConfigureAwait(false);
				var uploadId = initResponse.UploadId;

				var copyPartRequests = new List<CopyPartRequest>();
				int copyPartNumber = 1;

				foreach (string sourcePath in fullSourceKeys)
				{
					var copyPartRequest = new CopyPartRequest()
					{
						DestinationBucket = BucketName,
						DestinationKey = targetKey,
						SourceBucket = BucketName,
						SourceKey = sourcePath,
						UploadId = uploadId,
						PartNumber = copyPartNumber++,
					};

					copyPartRequests.Add(copyPartRequest);
				}

				IEnumerable<CopyPartResponse> copyResponses;

				try
				{
					copyResponses = await Task.WhenAll(copyPartRequests.Select(async (copyPartRequest) =>
					{
						try
						{
							// Each failing part is logged with its own source key before WhenAll
							// passes the failure on.
							return await s3Client.CopyPartAsync(copyPartRequest, cancellationToken).ConfigureAwait(false);
						}
						catch (Exception ex)
						{
							ApplicationLogger.LogSafe(EventDefinition.Amazon_S3_CombineCopyPart_Exception, ex, copyPartRequest.SourceKey);
							throw;
						}
					})).ConfigureAwait(false);
				}
				catch (Exception ex) when (ContentStoreHelpers.IsNoSuchKeyOrNoSuchUploadException(ex))
				{
					// A missing source key or upload ID is turned into a typed exception that
					// callers can catch.
					throw new UploadKeyOrUploadIdNotFoundException("Specified key does not exist in S3");
				}

				CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest()
				{
					BucketName = BucketName,
					Key = targetKey,
					UploadId = initResponse.UploadId,
					PartETags = new List<PartETag>(copyResponses.Select(r => new PartETag(r.PartNumber.Value, r.ETag)))
				};
				// The combined object's ETag is returned as its tag.
				return (await s3Client.CompleteMultipartUploadAsync(completeRequest, cancellationToken).ConfigureAwait(false)).ETag;
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_CombineObjects_Exception, ex, sourceKeys, targetKey);
				throw;
			}
		}

		public string GetPresignedUrl(string objectKey, TimeSpan? accessWindow = null, string contentDisposition = null, string cacheControl = null)
		{
			try
			{
				string bucket = BucketName;

				var s3Path = DetermineS3FilePath(objectKey, PreserveCase);
				var presignedUrlRequest = new GetPreSignedUrlRequest
				{
					BucketName = bucket,
					Key = s3Path,
					Expires = DateTime.UtcNow + (accessWindow ?? DefaultAccessWindow), // Default to 5 minutes.
				};

				if (contentDisposition != null)
				{
					// we need to convert spaces to underscores or the remote administration console will not download
					// files properly. unlike click tracking downloads which currently use path based downloads.
					contentDisposition = String.Join("_", contentDisposition.Split(null as char[]));
				}

				// Null values are assigned too, which leaves that response header unchanged.
				presignedUrlRequest.ResponseHeaderOverrides.ContentDisposition = contentDisposition;
				presignedUrlRequest.ResponseHeaderOverrides.CacheControl = cacheControl;

				return s3Client.GetPreSignedURL(presignedUrlRequest);
			}
			catch (Exception ex)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_GetPresignedUrl_Exception, ex, objectKey, accessWindow == null ? "null" : accessWindow.ToString(), contentDisposition == null ? "null" : contentDisposition, cacheControl == null ? "null" : cacheControl);
				throw;
			}
		}


		/// <summary>
		/// Splits the contentStoreArguments path into the bucket name and the root path
		/// This implementation expects a path in contentStoreArguments such that the first segment of the path
		/// will be the name of an S3 bucket. Following that the remainder of the path will be the root path to be used by the ContentStore.
		/// </summary>
		/// <param name="contentStoreArguments"></param>
		/// <param name="bucketName"></param>
		/// <param name="contentStoreRoot"></param>
		private void SplitContentStoreArgumentsPath(ContentStoreArguments contentStoreArguments, out string bucketName, out string contentStoreRoot)
		{
			bucketName = null;
			contentStoreRoot = null;

			//Path is taken from config unless present in contentStoreArguments
			if (contentStoreArguments != null)
			{
				// The configured root is chosen by the current type, so the type must be set
				// before BucketName or ContentStoreRoot is read.
				switch (contentStoreType)
				{
					case ContentStoreType.FileServerMedia:
						SplitPath(contentStoreArguments.WebContentStoreRoot, out bucketName, out contentStoreRoot);
						break;
					case ContentStoreType.Data:
						SplitPath(contentStoreArguments.DataContentStoreRoot, out bucketName, out contentStoreRoot);
						break;
					case ContentStoreType.Archive:
						SplitPath(contentStoreArguments.ArchiveContentStoreRoot, out bucketName, out contentStoreRoot);
						break;
					case ContentStoreType.Log:
						SplitPath(contentStoreArguments.LogStoreRoot, out bucketName, out contentStoreRoot);
						break;
					case ContentStoreType.Download:
						SplitPath(contentStoreArguments.DownloadContentStoreRoot, out bucketName, out contentStoreRoot);
						break;
					default:
						break;
				}
			}

			//If path is not present in config or on input use default value
			if (string.IsNullOrEmpty(contentStoreRoot))
			{
				switch (contentStoreType)
				{
					case ContentStoreType.FileServerMedia:
						contentStoreRoot = "/sessions";
						break;
					case ContentStoreType.Data:
						contentStoreRoot = "/video";
						break;
					case ContentStoreType.Log:
						contentStoreRoot = "/logs";
						break;
					case ContentStoreType.Download:
						contentStoreRoot = "/downloads";
						break;
					case ContentStoreType.Archive:
						// An Archive store with no configured root uses the bucket's top level.
						contentStoreRoot = "";
						break;
					default:
						throw new NotSupportedException("Unsupported ContentStoreType");
				}
			}

			if (string.IsNullOrEmpty(bucketName))
			{
				throw new ApplicationException("Caller must pass valid contentStoreArguments.");
			}
		}

		/// <summary>
		/// Splits the path into the bucket name and the root path
		/// This implementation expects the first segment in the path to be an S3 bucket. Following that the remainder of the path represents the ContentStore root path.
		/// </summary>
		private void SplitPath(
			string path,
			out string bucketName,
			out string contentStoreRoot)
		{
			bucketName = null;
			contentStoreRoot = null;
			if (!String.IsNullOrEmpty(path))
			{
				// Only the first slash separates the bucket. For example, "media-bucket/video/x"
				// gives bucket "media-bucket" and root "/video/x".
				int startOfRootPath = path.IndexOf('/');
				if (startOfRootPath != -1)
				{
					bucketName = path.Substring(0, startOfRootPath);
					contentStoreRoot = path.Remove(0, startOfRootPath);
				}
				else if (AllowTopLevelContentStoreRoot)
				{
					// Only for unit test config (which is not a production content store). - No caller should hit this condition other than unit test case SplitPath_FailToSplit_TopLevelContentStoreRoot
					bucketName = path;
					contentStoreRoot = "";
				}
				else
				{
					// A path with no slash and no test override is refused rather than treated as
					// a bare bucket.
					throw new ApplicationException("Malformed S3 path. Expect bucketname/root");
				}
			}
		}

		/// <summary>
		/// Determines the S3 path by concatenating the content store root with the key path.
		/// </summary>
		/// <param name="keyPath">The key path (objectkey)</param>
		/// <param name="preserveCase">Whether to preserve casing (defaults to false).</param>
		protected string DetermineS3FilePath(string keyPath, bool preserveCase = false)
		{
			if (!preserveCase)
			{
				// The root always gets a "/" before the key. For example, root "/video" and key
				// "a/b.mp4" give "/video/a/b.mp4" before conditioning.
				return FileLocations.ConditionUrlStem(ContentStoreRoot + "/" + keyPath);
			}
			else
			{
				return FileLocations.ConditionUrlStemPreserveCase(ContentStoreRoot + "/" + keyPath);
			}
		}

		/// <summary>
		/// Determines the S3 folder object path from the key path.
		/// </summary>
		/// <param name="keyPath">The key path (objectkey).</param>
		/// <param name="preserveCase">Whether to preserve casing (defaults to false).</param>
		protected string DetermineS3FolderPath(string keyPath, bool preserveCase = false)
		{
			var s3Path = this.DetermineS3FilePath(keyPath, preserveCase);

			// all s3 folders end with a slash to ensure that the s3 item is in fact a folder and not a file
			if (!s3Path.EndsWith("/")) { s3Path += "/"; }

			return s3Path;
		}

		/// <summary>
		/// folder keys are singular - no trailing slashes. The s3 component is assumed to have been properly slash
		/// terminated before this gets called.
		/// convert a folder S3 path to the keyPath.
		/// </summary>
		/// <param name="keyPath">The key path (objectkey).</param>
		/// <param name="preserveCase">Whether to preserve casing (defaults to false).</param>
		protected string DetermineFolderKeyPath(string keyPath, bool preserveCase = false)
		{
			// The trailing slash marks folder keys, so callers can tell them apart from file keys.
			var path = DetermineFileKeyPath(keyPath, preserveCase);

			// all s3 folders end with a slash to ensure that the s3 item is in fact a folder and not a file
			if (!path.EndsWith("/")) { path += "/"; }

			return path;
		}

		/// <summary>
		/// Determines the keyPath from the S3 path by removing the content store root
		/// Both sides are default store as lower case.
		/// Note: Returns the path in the case of the argument. Does not preserve S3 casing.
		/// </summary>
		/// <param name="s3Path">The s3 path derived from the full path.</param>
		/// <param name="preserveCase">Whether to preserve casing (defaults to false).</param>
		private string DetermineFileKeyPath(string s3Path, bool preserveCase = false)
		{
			// check to make sure the /folder/files path is prepped with a slash in case of the LegacyImageFolderContentStore-
			// i.e. the path for .../sdp_image.ashx?objectKey=folder1/folder2
			if (!(s3Path.StartsWith("/") || s3Path.StartsWith(@"\")))
			{
				// A leading slash is added so the root prefix, which starts with "/", can be
				// stripped.
				s3Path = "/" + s3Path;
			}

			if (!preserveCase)
			{
				return FileLocations.ConditionUrlStemUnescape(Win32.StripPathPrepend(ContentStoreRoot, s3Path));
			}
			else
			{
				return FileLocations.ConditionUrlStemPreserveCaseUnescape(Win32.StripPathPrepend(ContentStoreRoot, s3Path));
			}
		}

		private async Task<List<S3ObjectVersion>> GetObjectVersions(string objectKey, CancellationToken cancellationToken)
		{
			return await AsyncS3Wrapper.GetObjectVersionsAsync(s3Client, BucketName, DetermineS3FilePath(objectKey, PreserveCase), cancellationToken).ConfigureAwait(false);
		}

		private async Task DeleteObjectVersions(IEnumerable<S3ObjectVersion> objectVersions, CancellationToken cancellationToken)
		{
			// A null version set skips key validation and is passed to the wrapper as it is.
			if (objectVersions != null)
			{
				foreach (var objectVersion in objectVersions)
				{
					ChkArg.IsNotNullOrEmpty(objectVersion.Key, "Cannot delete top-level object");
					ChkArg.AreNotEqual("/", objectVersion.Key, "Cannot delete top-level object");
					ChkArg.AreNotEqual(@"\", objectVersion.Key, "Cannot delete top-level object");
				}
			}

			await AsyncS3Wrapper.DeleteObjectVersionsAsync(
				s3Client,
				BucketName,
				objectVersions,
				false,
				cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Delete a batch of objects.
		/// Returns a tuple containing whether all deletions succeeded and the keys that failed to delete.
		/// </summary>
		public override async Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectsAsync(IEnumerable<string> objectKeys, CancellationToken cancellationToken)
		{
			if (objectKeys != null)
			{
				foreach (string objectKey in objectKeys)
				{
					ChkArg.IsNotNullOrEmpty(objectKey, "Cannot delete top-level object");
					ChkArg.AreNotEqual("/", objectKey, "Cannot delete top-level object");
					ChkArg.AreNotEqual(@"\", objectKey, "Cannot delete top-level object");
				}
			}

			// Each key is conditioned to its full S3 path here, so callers pass keys relative to
			// the store.
			return await AsyncS3Wrapper.DeleteObjectVersionsBatchAsync(
				s3Client,
				BucketName,
				objectKeys.Select(o => new S3ObjectVersion() { Key = DetermineS3FilePath(o, PreserveCase) }),
				cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Add tags to a file in the Content Store.
		/// </summary>
		/// <param name="objectKey"></param>
		/// <param name="tags"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public override async Task TagObjectAsync(string objectKey, IEnumerable<(string, string)> tags, CancellationToken cancellationToken)
		{

			try
			{
				var putTaggingRequest = new PutObjectTaggingRequest()
				{
					BucketName = BucketName,
					Key = DetermineS3FilePath(objectKey, PreserveCase),
					Tagging = new Tagging()
					{
						TagSet = new List<Tag>(
							tags.Select(t => new Tag()
							{
								Key = t.Item1,
								Value = t.Item2
							}))
					}
				};

				await this.s3Client.PutObjectTaggingAsync(putTaggingRequest, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				// Tagging failures are logged and not rethrown, so callers never see a tagging
				// error.
				ApplicationLogger.LogSafe(EventDefinition.Amazon_S3_PutTags_Exception, objectKey, String.Join(", ", tags.Select(t => t.Item1 + "=" + t.Item2)), e);
			}

		}

		protected override void CleanupDisposableObjects()
		{
			this.s3Client.Dispose();
		}

		protected override void CleanupUnmanagedResources()
		{
			//This class doesn't handle unmanaged resources.
		}

		/// <summary>
		/// Uploads a file to the storage location, specifying a storage class
		/// </summary>
		/// <param name="remoteKey">The storage location for the file</param>
		/// <param name="localKey">The local path to the file for upload</param>
		/// <param name="storageClass">Storage class to upload the item as</param>
		/// <param name="token">Cancellation token</param>
		public async Task PutObjectToColdStorageAsync(string remoteKey, string localKey, Common.StorageClass storageClass, CancellationToken token)
		{
			//https://aws.amazon.com/s3/storage-classes/
			//https://docs.aws.amazon.com/AmazonS3/latest/API/API_StorageClass.html

			//Used amazon API instead of enum to avoid direct references to Amazon's API, e.g.
			//Amazon.Glacier.RequestTier.Expedited;
			var s3StorageClass = storageClass switch
			{
				Common.StorageClass.RarelyAccessed => "STANDARD_IA",
				Common.StorageClass.Archive => "GLACIER",
				Common.StorageClass.DeepArchive => "DEEP_ARCHIVE",
				_ => throw new ArgumentOutOfRangeException($"Unknown value supplied for {nameof(storageClass)}: {storageClass}"),
			};

			var requestHeaderOverrides = new Dictionary<string, string>
			{
				{ "x-amz-storage-class", s3StorageClass }
			};

			// This goes through the header-override overload, so the storage class is added on top
			// of the store's default headers.
			await PutObjectAsync(remoteKey, localKey, requestHeaderOverrides, token).ConfigureAwait(false);
		}

		/// <summary>
		/// Begins restore of an object that is currently in a Cold Storage state
		/// </summary>
		/// <param name="objectKey">Location of the item to be restored</param>
		/// <param name="coldStorageRetrievalTier">Speed at which the item should be restored</param>
		/// <param name="daysToRestore">The amount of days that the restored version of the item should exist for</param>
		/// <param name="token">Cancellation token</param>
		/// <returns>A ColdStorageRestoreRequestResponse object that contains information regarding the success or failure of the restoration request</returns>
		public async Task<ColdStorageRestoreRequestResponse> BeginObjectRestoreFromColdStorage(string objectKey, Common.ColdStorage.ColdStorageRetrievalTier coldStorageRetrievalTier, int daysToRestore, CancellationToken token)
		{
			ColdStorageRestoreRequestResponse result = null;

			string s3Path = DetermineS3FilePath(objectKey, PreserveCase);
			Exception lastException = await LanguageHelpers.ExecuteWithRetryExponentialBackoffAsync(
				async () =>
				{
					GetObjectMetadataResponse metadataResponse = await AsyncS3Wrapper.GetObjectMetadataAsync(s3Client, BucketName, s3Path, token).ConfigureAwait(false);

					var storageClass = metadataResponse.StorageClass;

					// Check if the object is already restored or in the process of being restored
					if (metadataResponse.RestoreExpiration != null || (storageClass != S3StorageClass.Glacier && storageClass != S3StorageClass.DeepArchive))
					{
						result = new ColdStorageRestoreRequestResponse() { Result = Common.ColdStorage.ColdStorageRestoreRequestResult.AlreadyRestored, EstimatedRetrievalTime = null };
						return; // we're already restored -> success!
					}

					// An Unknown tier picks the fastest tier the class allows. Deep Archive does
					// not take Expedited, so it falls back to Standard.
					var requestGlacierJobTier = coldStorageRetrievalTier switch
					{
						Common.ColdStorage.ColdStorageRetrievalTier.Unknown when (storageClass != S3StorageClass.DeepArchive) => GlacierJobTier.Expedited, // If an unknown is requested and the file does not belong to the Deep Archive storage class, initiate Expedited request
						Common.ColdStorage.ColdStorageRetrievalTier.Unknown when (storageClass == S3StorageClass.DeepArchive) => GlacierJobTier.Standard, // If an unknown is requested and the file is Deep Archive, initiate Standard request as Expedited requests are not supported
						Common.ColdStorage.ColdStorageRetrievalTier.Expedited => GlacierJobTier.Expedited,
						Common.ColdStorage.ColdStorageRetrievalTier.Standard => GlacierJobTier.Standard,
						Common.ColdStorage.ColdStorageRetrievalTier.Bulk => GlacierJobTier.Bulk,
						_ => throw new ArgumentOutOfRangeException($"Unknown value supplied for {nameof(coldStorageRetrievalTier)}: {coldStorageRetrievalTier}"),
					};

					var restoreStatus = await AsyncS3Wrapper.RestoreObjectAsync(s3Client, BucketName, s3Path, daysToRestore, requestGlacierJobTier, token).ConfigureAwait(false);

					result = new ColdStorageRestoreRequestResponse { Result = restoreStatus };
					if (restoreStatus == Common.ColdStorage.ColdStorageRestoreRequestResult.Success)
					{
						// An estimate is given only when the restore request itself succeeded.
						result.EstimatedRetrievalTime = DateTime.UtcNow + requestGlacierJobTier.GetEstimatedRetrievalTime(storageClass);
					}
				},
				SettingsProvider<Settings>.Default.S3ContentStoreAttemptCount,
				SettingsProvider<Settings>.Default.S3ContentStoreRetrySleepInterval).ConfigureAwait(false);

			if (lastException != null)
			{
				ApplicationLogger.LogSafe(EventDefinition.Amazon_S3_BeginObjectRestoreFromColdStorage_Exception, objectKey, (int)coldStorageRetrievalTier, daysToRestore, lastException);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_BeginObjectRestoreFromColdStorage_Exception.Message, objectKey, (int)coldStorageRetrievalTier, daysToRestore), lastException);
			}

			return result;
		}

		/// <summary>
		/// Returns the restoration status of a given objectKey.
		/// Returns null is the designated objectKey is not found.
		/// </summary>
		public async Task<ObjectColdStorageRestorationStatus> GetObjectRestoreStatusAsync(string objectKey, CancellationToken token)
		{
			GetObjectMetadataResponse metadataResponse = await this.GetS3ObjectMetadataAsync(objectKey, token).ConfigureAwait(false);

			if (metadataResponse == null)
			{
				return null;
			}

			Common.StorageClass storageClass;

			if (metadataResponse.StorageClass == S3StorageClass.DeepArchive)
			{
				storageClass = Common.StorageClass.DeepArchive;
			}
			else if (metadataResponse.StorageClass == S3StorageClass.Glacier)
			{
				storageClass = Common.StorageClass.Archive;
			}
			else if (metadataResponse.StorageClass == S3StorageClass.StandardInfrequentAccess)
			{
				storageClass = Common.StorageClass.RarelyAccessed;
			}
			else if (metadataResponse.StorageClass == S3StorageClass.Standard || metadataResponse.StorageClass == null)
			{
				storageClass = Common.StorageClass.Instant;
			}
			else
			{
				throw new ArgumentOutOfRangeException($"Unknown value supplied for {nameof(metadataResponse.StorageClass)}: {metadataResponse.StorageClass}");
			}

			return new ObjectColdStorageRestorationStatus()
			{
				ObjectInfo = new ObjectInfo(objectKey, false, metadataResponse.ContentLength, metadataResponse.LastModified?.ToUniversalTime()),
				IsRestoring = metadataResponse.RestoreInProgress == true,
				StorageClass = storageClass,
				RestorationExpiration = metadataResponse.RestoreExpiration
			};
		}

		/// <summary>
		/// Returns a list of expiration dates for the provisioned capacity associated with this account.
		/// </summary>
		/// <param name="token">A cancellation token.</param>
		public async Task<List<DateTime>> ListProvisionedCapacityExpirationAsync(CancellationToken token)
		{
			// The "-" account ID refers to the account that owns the request's credentials.
			var listPcRequest = new ListProvisionedCapacityRequest() { AccountId = "-" }; //note: account Id must be hyphen for on-prem S3 compliant system
			var listPcResponse = await this.glacierClient.ListProvisionedCapacityAsync(listPcRequest, token).ConfigureAwait(false);

			// Each list entry is one provisioned unit. Its expiry string is parsed into a
			// DateTime.
			return listPcResponse.ProvisionedCapacityList.Select(pcd => DateTime.Parse(pcd.ExpirationDate)).ToList();
		}

		/// <summary>
		/// Purchases provisioned capacity.
		/// Returns false if the account already holds the configured maximum number of provisioned units.
		/// Throws an AmazonServiceException (base S3 exception type).
		/// Throws an AmazonClientException, {if no network, if response cannot be unmarshalled}
		/// </summary>
		/// <param name="token">A cancellation token.</param>
		public async Task<bool> PurchaseProvisionedCapacityAsync(CancellationToken token)
		{
			var listPcResult = await ListProvisionedCapacityExpirationAsync(token).ConfigureAwait(false);
			var currentCapacityUnits = listPcResult.Count;

			// The number of units already held is compared with the configured maximum, so no
			// purchase is made at or above it.
			if (currentCapacityUnits >= SettingsProvider<Settings>.Default.GlacierMaximumProvisionedCapacityUnits)
			{
				return false;
			}

			var purchasePcRequest = new PurchaseProvisionedCapacityRequest { AccountId = "-" }; // must use a hyphen for the account Id for on-prem S3-compliant systems
			var purchasePcResponse = await this.glacierClient.PurchaseProvisionedCapacityAsync(purchasePcRequest, token).ConfigureAwait(false);

			// Only an HTTP 200 response counts as a successful purchase.
			return purchasePcResponse.HttpStatusCode == HttpStatusCode.OK;
		}
	}
}
