/*
 * Static helpers that run the S3 calls of the async content store on a caller-supplied
 * AmazonS3Client and keep no state. GetBucketAndUnrootedObjectKey turns a store-relative key into
 * a bucket and an in-bucket key, which the other methods take. File and stream uploads both go
 * through UploadAsync. It optionally lists the object's prior versions, uploads with
 * TransferUtility using AES256 server-side encryption, the canned ACL, a MIME type and extra
 * headers, and afterwards deletes those prior versions. The upload and delete methods retry with
 * LanguageHelpers.ExecuteWithRetryAsync, then log the final exception and rethrow it wrapped in an
 * ApplicationException. A not-found response becomes false, null or ObjectNotFound rather than an
 * error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Amazon.S3.Util;
using Talmevel.Cloud.Common.Aws;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Utilities;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Common.ColdStorage;

namespace Talmevel.Storage
{
	/// <summary>
	/// The asynchronous form of <see cref="S3Wrapper"/>: the S3 calls the async content store makes, with the same retries,
	/// encryption, ACL and header handling.
	/// </summary>
	public static class AsyncS3Wrapper
	{
		/// <summary>
		/// S3 deletes at most this many keys in one multi-object delete.
		/// </summary>
		private const int MaxKeysPerBatchDelete = 1000;

		/// <summary>
		/// Splits a key relative to the store of the given type into the bucket and the key inside that bucket. The store's
		/// root is the first path segment (the bucket) followed by the root folder, as the S3 stores read it.
		/// </summary>
		public static (string bucketName, string unrootedObjectKey) GetBucketAndUnrootedObjectKey(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType, string rootedObjectKey)
		{
			ChkArg.IsNotNull(contentStoreArguments, nameof(contentStoreArguments));
			// Every ContentStoreType without a case, including any value added later, throws
			// NotSupportedException.
			string root;
			switch (contentStoreType)
			{
				case ContentStoreType.Web: root = contentStoreArguments.WebContentStoreRoot; break;
				case ContentStoreType.Data: root = contentStoreArguments.DataContentStoreRoot; break;
				case ContentStoreType.Logs: root = contentStoreArguments.LogStoreRoot; break;
				case ContentStoreType.Downloads: root = contentStoreArguments.DownloadContentStoreRoot; break;
				case ContentStoreType.Archive: root = contentStoreArguments.ArchiveContentStoreRoot; break;
				default: throw new NotSupportedException("Unsupported ContentStoreType");
			}

			// An empty root for the chosen type fails here, before any split.
			ChkArg.IsNotNullOrEmpty(root, "The arguments hold no root for the {0} store.", contentStoreType);
			int startOfRootPath = root.IndexOf('/');
			// Example: root "media/site/content" and key "a/b.mp4" give bucket "media", rootPath
			// "/site/content" and "/site/content/a/b.mp4" for ConditionUrlStem. A root without
			// "/", such as "media", gives rootPath "" and "/a/b.mp4".
			string bucketName = startOfRootPath < 0 ? root : root.Substring(0, startOfRootPath);
			string rootPath = startOfRootPath < 0 ? string.Empty : root.Substring(startOfRootPath);
			return (bucketName, FileLocations.ConditionUrlStem(rootPath + "/" + rootedObjectKey));
		}

		/// <summary>
		/// Creates the empty object that marks a folder (its key ends with "/").
		/// </summary>
		public static async Task<bool> CreateFolderAsync(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
			string bucketName, string folderKey, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(s3Client, "s3Client");
			ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");
			// "videos" becomes "videos/". A key that already ends with "/" is kept unchanged.
			if (!folderKey.EndsWith("/"))
			{
				folderKey += "/";
			}

			var putRequest = new PutObjectRequest
			{
				BucketName = bucketName,
				Key = folderKey,
				ContentBody = string.Empty,
				ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256,
				CannedACL = acl
			};
			// Extra headers are set after the request is built. A header with the same name as one
			// already on the request overwrites it.
			CopyHeaders(additionalHeaders, putRequest.Headers);

			// This call retries through RetryBulkheadPolicy.AsyncPolicy rather than taking attempt
			// counts from the caller like the upload methods do.
			return await RetryBulkheadPolicy.AsyncPolicy.ExecuteAsync(async () =>
			{
				var putResult = await s3Client.PutObjectAsync(putRequest, cancellationToken).ConfigureAwait(false);
				if (putResult.HttpStatusCode == HttpStatusCode.OK || putResult.HttpStatusCode == HttpStatusCode.Accepted || putResult.HttpStatusCode == HttpStatusCode.Created)
				{
					return true;
				}
				else if ((int)putResult.HttpStatusCode >= 400)
				{
					throw new ApplicationException(string.Format("Unexpected http result from {0}: {1}", nameof(s3Client.PutObjectAsync), putResult.HttpStatusCode));
				}

				return false;
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Uploads a local file (multipart when large), retrying the whole upload.
		/// </summary>
		public static async Task PutObjectAsync(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
			string bucketName, string objectKey, string localPath, bool deletePriorVersions,
			int retryAttemptCount, TimeSpan retrySleepInterval, CancellationToken cancellationToken)
		{
			// A non-null result is treated as the failure that remains after the retries. Each
			// attempt calls UploadAsync afresh, so prior versions are listed again on every
			// attempt.
			Exception finalException = await LanguageHelpers.ExecuteWithRetryAsync(
				() => UploadAsync(s3Client, acl, additionalHeaders, bucketName, objectKey, deletePriorVersions,
					request => request.FilePath = localPath, cancellationToken),
				retryAttemptCount, retrySleepInterval).ConfigureAwait(false);
			if (finalException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_PutObject_LocalPath_Exception, finalException, objectKey, localPath, bucketName);
				// The exception is logged and then rethrown with the same message template,
				// keeping the S3 error as the inner exception.
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_PutObject_LocalPath_Exception.Message, objectKey, localPath, bucketName), finalException);
			}
		}

		/// <summary>
		/// Uploads a seekable stream from its start, retrying the whole upload; the stream is left open. An upload that
		/// takes longer than warningDuration is logged.
		/// </summary>
		public static async Task PutObjectFromStreamAsync(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
			string bucketName, string objectKey, Stream stream, bool deletePriorVersions,
			int retryAttemptCount, TimeSpan retrySleepInterval, TimeSpan? warningDuration, CancellationToken cancellationToken)
		{
			Exception finalException = await LanguageHelpers.ExecuteWithRetryAsync(async () =>
			{
				// Every attempt rewinds the stream, because a failed attempt may have read part of
				// it.
				ChkExpect.AreEqual(0L, stream.Seek(0, SeekOrigin.Begin), "Failed to seek to start of stream");
				// Only the upload itself is timed. Example: with warningDuration 30s, a 45s upload
				// is logged. With null or zero, nothing is ever logged.
				using (new ActionTimer(null, duration =>
				{
					if (warningDuration != null && warningDuration > TimeSpan.Zero && duration > warningDuration)
					{
						ApplicationLogger.LogSafe(EventDefinition.ContentStore_PutObject_LongDuration, objectKey, duration);
					}
				}))
				{
					await UploadAsync(s3Client, acl, additionalHeaders, bucketName, objectKey, deletePriorVersions, request =>
					{
						request.InputStream = stream;
						// Left open so the next retry and the caller can still use the stream.
						request.AutoCloseStream = false;
						request.AutoResetStreamPosition = true;
					}, cancellationToken).ConfigureAwait(false);
				}
			}, retryAttemptCount, retrySleepInterval).ConfigureAwait(false);
			if (finalException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_PutObject_Stream_Exception, finalException, objectKey);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_PutObject_Stream_Exception.Message, objectKey), finalException);
			}
		}

		/// <summary>
		/// The shared upload path. setSource chooses a file or a stream as the data source.
		/// </summary>
		private static async Task UploadAsync(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
			string bucketName, string objectKey, bool deletePriorVersions, Action<TransferUtilityUploadRequest> setSource, CancellationToken cancellationToken)
		{
			// Versions are listed before the upload, so the new version survives the cleanup.
			List<S3ObjectVersion> priorObjectVersions = deletePriorVersions
				? await GetObjectVersionsAsync(s3Client, bucketName, objectKey, cancellationToken).ConfigureAwait(false)
				: null;

			var putRequest = new TransferUtilityUploadRequest
			{
				BucketName = bucketName,
				CannedACL = acl,
				ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(objectKey)),
				Key = objectKey,
				ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
			};
			// The source is set before headers are copied, so both upload methods end up with
			// identical headers and encryption.
			setSource(putRequest);
			CopyHeaders(additionalHeaders, putRequest.Headers);

			// TransferUtility may split a large upload into parts. One is created and disposed per
			// call.
			using (var transferClient = new TransferUtility(s3Client))
			{
				await transferClient.UploadAsync(putRequest, cancellationToken).ConfigureAwait(false);
			}

			if (deletePriorVersions)
			{
				// Cleanup runs only after the upload returned without an exception. It passes
				// false, so versions whose id is "null" are kept.
				await DeleteObjectVersionsAsync(s3Client, bucketName, priorObjectVersions, false, cancellationToken).ConfigureAwait(false);
			}
		}

		private static void CopyHeaders(WebHeaderCollection additionalHeaders, HeadersCollection target)
		{
			if (additionalHeaders != null)
			{
				foreach (string additionalHeader in additionalHeaders.Keys)
				{
					// Header names are taken from the collection's keys. A repeated name keeps the
					// value set last.
					target[additionalHeader] = additionalHeaders[additionalHeader];
				}
			}
		}

		/// <summary>
		/// Deletes an object (or every version of it), retrying; false when S3 reports it not found.
		/// </summary>
		public static async Task<bool> DeleteObjectAsync(AmazonS3Client s3Client, string bucketName, string objectKey, bool deleteAllFileVersions,
			int retryAttemptCount, TimeSpan retrySleepInterval, CancellationToken cancellationToken)
		{
			// Set by each attempt, so the value from the last attempt that ran is the one
			// returned.
			bool result = false;
			Exception finalException = await LanguageHelpers.ExecuteWithRetryAsync(async () =>
			{
				try
				{
					if (deleteAllFileVersions)
					{
						// Deletes every listed version, "null" ids included. The result is false
						// if any single version reports not found.
						var objectVersions = await GetObjectVersionsAsync(s3Client, bucketName, objectKey, cancellationToken).ConfigureAwait(false);
						result = await DeleteObjectVersionsAsync(s3Client, bucketName, objectVersions, true, cancellationToken).ConfigureAwait(false);
					}
					else
					{
						await s3Client.DeleteObjectAsync(new DeleteObjectRequest { BucketName = bucketName, Key = objectKey }, cancellationToken).ConfigureAwait(false);
						result = true;
					}
				}
				catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
				{
					result = false;
				}
			}, retryAttemptCount, retrySleepInterval).ConfigureAwait(false);
			if (finalException != null)
			{
				ApplicationLogger.Log(EventDefinition.Amazon_S3_DeleteObject_Exception, finalException, objectKey);
				throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_DeleteObject_Exception.Message, objectKey), finalException);
			}

			return result;
		}

		/// <summary>
		/// Every version of the object with the key (one, where the bucket is not versioned).
		/// </summary>
		public static async Task<List<S3ObjectVersion>> GetObjectVersionsAsync(AmazonS3Client s3Client, string bucketName, string objectKey, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");
			var objectVersions = new List<S3ObjectVersion>();
			// The prefix also matches longer keys, such as "a.mp4.bak" for "a.mp4". The Where
			// below keeps exact key matches only.
			var request = new ListVersionsRequest { BucketName = bucketName, Prefix = objectKey };
			ListVersionsResponse response;
			do
			{
				response = await s3Client.ListVersionsAsync(request, cancellationToken).ConfigureAwait(false);
				objectVersions.AddRange((response.Versions ?? new List<S3ObjectVersion>()).Where(version => version.Key == objectKey));
				// The markers make the next request continue where the truncated page ended. The
				// loop stops when IsTruncated is false or null.
				request.KeyMarker = response.NextKeyMarker;
				request.VersionIdMarker = response.NextVersionIdMarker;
			}
			while (response.IsTruncated == true);

			return objectVersions;
		}

		/// <summary>
		/// Deletes the versions one by one; versions with the id "null" only when deleteNullVersionIds. True when all were
		/// deleted.
		/// </summary>
		public static async Task<bool> DeleteObjectVersionsAsync(AmazonS3Client s3Client, string bucketName, IEnumerable<S3ObjectVersion> objectVersions,
			bool deleteNullVersionIds, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(objectVersions, "objectVersions");
			bool result = true;
			// With deleteNullVersionIds false, versions whose id is the string "null" are skipped.
			foreach (var objectVersion in objectVersions.Where(version => deleteNullVersionIds || version.VersionId != "null"))
			{
				try
				{
					// One request per version. Any error other than not-found propagates and
					// leaves the remaining versions undeleted.
					await s3Client.DeleteObjectAsync(new DeleteObjectRequest { BucketName = bucketName, Key = objectVersion.Key, VersionId = objectVersion.VersionId }, cancellationToken).ConfigureAwait(false);
				}
				catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
				{
					// A missing version is logged and the loop continues, but the result becomes
					// false.
					ApplicationLogger.LogSafe(EventDefinition.Amazon_S3_DeleteObjectVersion_NotFound, objectVersion.Key, objectVersion.VersionId);
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Deletes the objects with multi-object deletes; returns whether all went and the keys that did not.
		/// </summary>
		public static async Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectVersionsBatchAsync(AmazonS3Client s3Client, string bucketName,
			IEnumerable<S3ObjectVersion> objectVersions, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(objectVersions, "objectVersions");
			var failedKeys = new List<string>();
			var keyVersions = objectVersions.Select(version => new KeyVersion { Key = version.Key, VersionId = version.VersionId }).ToList();
			// Example: 2500 versions give starts 0, 1000 and 2000, with batches of 1000, 1000 and
			// 500. An empty input sends no request and returns success with no failed keys.
			for (int start = 0; start < keyVersions.Count; start += MaxKeysPerBatchDelete)
			{
				var request = new DeleteObjectsRequest
				{
					BucketName = bucketName,
					Objects = keyVersions.Skip(start).Take(MaxKeysPerBatchDelete).ToList(),
					Quiet = true
				};
				try
				{
					await s3Client.DeleteObjectsAsync(request, cancellationToken).ConfigureAwait(false);
				}
				catch (DeleteObjectsException ex)
				{
					ApplicationLogger.Log(EventDefinition.Amazon_S3_DeleteObjectVersionsBatch_Exception, ex, bucketName);
					// Failed keys come from the response's error list. Other exception types
					// propagate and stop the remaining batches.
					failedKeys.AddRange((ex.Response?.DeleteErrors ?? new List<DeleteError>()).Select(error => error.Key));
				}
			}

			// Success is true exactly when no key failed.
			return (!failedKeys.Any(), failedKeys);
		}

		/// <summary>
		/// The object's metadata, or null when there is no such object.
		/// </summary>
		public static async Task<GetObjectMetadataResponse> GetObjectMetadataAsync(AmazonS3Client s3Client, string bucketName, string objectKey, CancellationToken cancellationToken)
		{
			try
			{
				return await s3Client.GetObjectMetadataAsync(new GetObjectMetadataRequest { BucketName = bucketName, Key = objectKey }, cancellationToken).ConfigureAwait(false);
			}
			catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
			{
				// Only not-found becomes null. Other S3 errors propagate to the caller.
				return null;
			}
		}

		/// <summary>
		/// Asks S3 to restore an archived object for the given days at the given tier.
		/// </summary>
		public static async Task<ColdStorageRestoreRequestResult> RestoreObjectAsync(AmazonS3Client s3Client, string bucketName, string objectKey,
			int daysToRestore, GlacierJobTier tier, CancellationToken cancellationToken)
		{
			try
			{
				var response = await s3Client.RestoreObjectAsync(new RestoreObjectRequest
				{
					BucketName = bucketName,
					Key = objectKey,
					Days = daysToRestore,
					RetrievalTier = tier
				}, cancellationToken).ConfigureAwait(false);

				// 202: the restore was started; 200: a restored copy is already there.
				switch (response.HttpStatusCode)
				{
					case HttpStatusCode.Accepted: return ColdStorageRestoreRequestResult.Success;
					case HttpStatusCode.OK: return ColdStorageRestoreRequestResult.AlreadyRestored;
					// Any other success status is not interpreted and is reported as an unknown
					// failure.
					default: return ColdStorageRestoreRequestResult.UnknownFailure;
				}
			}
			catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
			{
				return ColdStorageRestoreRequestResult.ObjectNotFound;
			}
			catch (AmazonS3Exception ex) when (ex.ErrorCode == "RestoreAlreadyInProgress")
			{
				// A restore already running counts as success, so repeating the request returns
				// the same result.
				return ColdStorageRestoreRequestResult.Success;
			}
			catch (AmazonS3Exception ex) when (ex.ErrorCode == "GlacierExpeditedRetrievalNotAvailable")
			{
				// This tier error is reported on its own. Other S3 errors propagate.
				return ColdStorageRestoreRequestResult.ExpeditedRetrievalNotAvailable;
			}
		}
	}
}
