/*
 * Wraps another content store and forwards each operation to it, adding argument checks before
 * some calls and log events after the calls that change content. The wrapped store is passed in at
 * construction and kept in baseStore; the wrapper's type, root and case-preservation properties
 * read and write straight through to it. Copy, move, delete and combine calls log after the inner
 * call returns, choosing a success or failure event from its boolean result where it has one.
 * Every upload overload goes through PutObjectWrapper, which times the inner upload and logs its
 * size and throughput in kilobytes whether it succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Log.Application;
using Talmevel.Common;
using Talmevel.Shared.Locations;

namespace Talmevel.Storage.ContentStore.Async
{
	/// <summary>
	/// Common functionality between all content store validators.
	/// </summary>
	public class AsyncContentStoreValidator<T> : AsyncContentStoreBase where T: AsyncContentStoreBase
	{
		// The base content store instance.
		protected T baseStore;

		/// <summary>
		/// Copy constructor.
		/// Basing constructor on a copy constructor allows us to only define new functionality
		/// in the validators while we continue adding/removing additional functionality only in the main stores.
		/// </summary>
		/// <param name="contentStore"></param>
		public AsyncContentStoreValidator(T contentStore) :
			base(contentStore.ContentStoreArgs)
		{
			// The wrapper keeps this reference for its whole life and takes over disposal of it in
			// CleanupDisposableObjects, so the inner store must not be used once the wrapper is
			// disposed.
			this.baseStore = contentStore;
		}

		/// <summary>
		/// Setting the type on the wrapper changes the inner store's value, so the two never report
		/// different types; every log event below reads it through this property.
		/// </summary>
		public override ContentStoreType ContentStoreType
		{
			get => this.baseStore.ContentStoreType;
			set => this.baseStore.ContentStoreType = value;
		}

		public override string ContentStoreRoot => this.baseStore.ContentStoreRoot;

		public override bool PreserveCase 
		{
			get => this.baseStore.PreserveCase;
			set => this.baseStore.PreserveCase = value;
		}

		public override async Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken)
		{
			string combinedFile = await this.baseStore.CombineObjectsAsync(sourceKeys, targetKey, cancellationToken).ConfigureAwait(false);
			// Logging happens only after the inner call returns, so a call that throws logs
			// nothing; the keys are turned into an array for the log entry together with the path
			// the inner store reports for the combined object.
			ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CombineObjects, this.ContentStoreType.ToString(), sourceKeys.ToArray(), targetKey, combinedFile, null);
			return combinedFile;
		}

		public override async Task<long> CopyFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			var sourceFolderUrl = FileLocations.ConditionUrlStem(sourceFolder);
			var targetFolderUrl = FileLocations.ConditionUrlStem(targetFolder);
			// The check runs before the inner store is called, so nothing is copied when it fails.
			// Both paths are conditioned the same way, so the prefix test compares like forms:
			// source "a/b/" and target "a/b/c/" fail because the target starts with the source,
			// and two equal folders fail because each starts with the other.
			ChkExpect.IsFalse(sourceFolderUrl.StartsWith(targetFolderUrl, StringComparison.Ordinal) || targetFolderUrl.StartsWith(sourceFolderUrl, StringComparison.Ordinal), "Cannot copy a folder to or from a subfolder of itself. source={0}, target={1}", sourceFolderUrl, targetFolderUrl);

			// Perform the actual content store copy.
			var objectsCopiedInBytes = await this.baseStore.CopyFolderAsync(sourceFolder, targetFolder, cancellationToken).ConfigureAwait(false);
			// The logged figure is the byte count the inner store returns for the whole folder
			// copy.
			ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CopyFolder, this.ContentStoreType.ToString(), objectsCopiedInBytes, sourceFolder, targetFolder, null);
			return objectsCopiedInBytes;
		}

		public override async Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			bool success = await this.baseStore.CopyObjectAsync(sourceKey, targetKey, cancellationToken).ConfigureAwait(false);

			// A false result does not throw; it is logged under the failure event and handed back
			// for the caller to act on.
			if (success)
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CopyObject, this.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CopyObjectFailed, this.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}

			return success;
		}

		public override async Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken)
		{
			bool success = await this.baseStore.CopyObjectToOtherContentStoreAsync(sourceKey, targetKey, targetStore, cancellationToken).ConfigureAwait(false);

			if (success)
			{
				// Both the source and the target store types are logged, so a cross-store copy can
				// be told apart from a copy within one store.
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CopyObjectToOther, this.ContentStoreType.ToString(), targetStore.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_CopyObjectToOtherFailed, this.ContentStoreType.ToString(), targetStore.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}

			return success;
		}

		public override async Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken)
		{
			// Null, empty and whitespace-only keys are rejected here, so such a key never reaches
			// the inner folder delete.
			ChkArg.IsNotNullOrWhiteSpace(folderKey, nameof(folderKey));

			var objectsDeletedInBytes = await this.baseStore.DeleteFolderAsync(folderKey, cancellationToken).ConfigureAwait(false);
			ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteFolder, this.ContentStoreType.ToString(), objectsDeletedInBytes, folderKey, null);
			return objectsDeletedInBytes;
		}

		public override async Task<long> DeleteFolderAsync(string folderKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNullOrWhiteSpace(folderKey, nameof(folderKey));

			// The versions flag is passed on but not logged, so this overload writes the same
			// event and fields as the one above.
			var objectsDeletedInBytes = await this.baseStore.DeleteFolderAsync(folderKey, deleteAllFileVersions, cancellationToken).ConfigureAwait(false);
			ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteFolder, this.ContentStoreType.ToString(), objectsDeletedInBytes, folderKey, null);
			return objectsDeletedInBytes;
		}

		public override async Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			bool result = await this.baseStore.DeleteObjectAsync(objectKey, cancellationToken).ConfigureAwait(false);
			// As with copies, a false result from the inner delete is logged as a failure and
			// returned rather than thrown.
			if (result)
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObject, this.ContentStoreType.ToString(), objectKey, null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObjectFailed, this.ContentStoreType.ToString(), objectKey, null);
			}
			return result;
		}

		public override async Task<bool> DeleteObjectAsync(string objectKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			bool result = await this.baseStore.DeleteObjectAsync(objectKey, deleteAllFileVersions, cancellationToken).ConfigureAwait(false);
			if (result)
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObject, this.ContentStoreType.ToString(), objectKey, null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObjectFailed, this.ContentStoreType.ToString(), objectKey, null);
			}
			return result;
		}

		/// <summary>
		/// Lists through the base store's public listing with folder objects included, as the base
		/// store's own listing of this form returns them.
		/// </summary>
		protected override async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subfolderKey, bool recursive, CancellationToken cancellationToken)
		{
			// Folder objects stay in, as in the base store's own listing of this form.
			return await this.baseStore.EnumerateSubFolderAsync(subfolderKey, recursive, includeFolderObjects: true, cancellationToken: cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Same as the overload above: folder objects are included and the ignorable keys are
		/// passed through.
		/// </summary>
		protected override async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subfolderKey, bool recursive, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken)
		{
			// Folder objects stay in, as in the base store's own listing of this form.
			return await this.baseStore.EnumerateSubFolderAsync(subfolderKey, recursive, includeFolderObjects: true, ignorableFolderObjectKeys: ignorableFolderObjectKeys, cancellationToken: cancellationToken).ConfigureAwait(false);

		}

		/// <summary>
		/// Reads, existence checks and downloads below are plain pass-throughs with no checks or
		/// logging.
		/// </summary>
		public override async Task<bool> FolderExistsAsync(string folderKey, CancellationToken cancellationToken)
		{
			return await this.baseStore.FolderExistsAsync(folderKey, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<bool> FileExistsAsync(string fileKey, CancellationToken cancellationToken)
		{
			return await this.baseStore.FileExistsAsync(fileKey, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await this.baseStore.GetObjectAsync(objectKey, cancellationToken).ConfigureAwait(false);
		}

		public override async Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await this.baseStore.GetObjectAsync(objectKey, localPath, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await this.baseStore.GetObjectInfoAsync(objectKey, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<Stream> GetObjectWithoutRetryAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await this.baseStore.GetObjectWithoutRetryAsync(objectKey, cancellationToken).ConfigureAwait(false);
		}

		public override async Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await this.baseStore.GetObjectWithoutRetryAsync(objectKey, localPath, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<long> MoveFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			// Unlike CopyFolderAsync, no subfolder check is made here; the inner store gets the
			// paths as given, and the bytes it reports are logged.
			var objectsMovedInBytes = await this.baseStore.MoveFolderAsync(sourceFolder, targetFolder, cancellationToken).ConfigureAwait(false);
			ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_MoveFolder, this.ContentStoreType.ToString(), objectsMovedInBytes, sourceFolder, targetFolder, null);
			return objectsMovedInBytes;
		}

		public override async Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			// The success flag picks between the move and move-failed events and is then returned
			// unchanged.
			bool success = await this.baseStore.MoveObjectAsync(sourceKey, targetKey, cancellationToken).ConfigureAwait(false);

			if (success)
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_MoveObject, this.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_MoveObjectFailed, this.ContentStoreType.ToString(), sourceKey, targetKey, null);
			}
			return success;
		}

		/// <summary>
		/// Runs in a fixed order: start the clock, run the checks, measure the length, then upload
		/// inside try/finally. A failed check throws before anything is logged, while an upload
		/// that throws is still logged, with the time spent until it failed.
		/// </summary>
		private async Task PutObjectWrapper<S>(
			string objectKey, 
			S source,
			Action chkExpects, 
			Func<long> computeLength, 
			Func<Task> putObjectAsync, 
			EventDefinition<string, string, TimeSpan, long, long> eventDef)
		{
			DateTime startTime = DateTime.UtcNow;
			long bytesPerSecond = 0;
			chkExpects();
			long length;
			try
			{
				// A length that cannot be read, such as Length on a stream that does not support
				// seeking, is logged as 0 rather than stopping the upload.
				length = computeLength();
			}
			catch
			{
				// If we can't compute the length, just log length as 0
				length = 0;
			}
			TimeSpan elapsed;
			try
			{
				await putObjectAsync().ConfigureAwait(false);
			}
			finally
			{
				elapsed = DateTime.UtcNow - startTime;
				// Skips the rate when length or elapsed time is zero, avoiding a divide by zero;
				// the rate then stays 0.
				if (length > 0 && elapsed.TotalSeconds > 0)
				{
					// Example: 5,000,000 bytes uploaded in 2 seconds gives 2,500,000 bytes per
					// second.
					bytesPerSecond = (long)(length / elapsed.TotalSeconds);
				}
				// Sizes are logged in kilobytes rounded up: the example above logs 4883 KB and
				// 2442 KB/s, and any length from 1 to 1023 bytes logs as 1 KB.
				ApplicationLogger.LogSafe(eventDef, this.ContentStoreType.ToString(), objectKey, elapsed, (long)Math.Ceiling(length / 1024.0), (long)Math.Ceiling(bytesPerSecond / 1024.0), null);
			}
		}

		public override async Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await PutObjectWrapper(
				objectKey,
				localPath, 
				() => {
					// The file is checked on disk before the key is checked for null, and its size
					// is then read from the file itself.
					ChkExpect.IsTrue(File.Exists(localPath), "Can't PutObject into content store. Source object does not exist on disk. Source={0}, dest key={1}", localPath, objectKey);
					ChkExpect.IsNotNull(objectKey, "Can't PutObject with a null objectKey. Source={0}", localPath);
				},
				() => new FileInfo(localPath).Length,
				async () => await this.baseStore.PutObjectAsync(objectKey, localPath, cancellationToken).ConfigureAwait(false),
				EventDefinition.AsyncContentStoreValidator_PutObject).ConfigureAwait(false);
		}

		public override async Task PutObjectAsync(string objectKey, Stream data, CancellationToken cancellationToken)
		{
			// Forwards to the fuller overload on this object with no cache age and no flush, so
			// checks and logging happen there exactly once.
			await PutObjectAsync(objectKey, data, null, false, cancellationToken).ConfigureAwait(false);
		}

		public override async Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, CancellationToken cancellationToken)
		{
			await PutObjectWrapper(
				objectKey,
				data,
				() =>
				{
					ChkExpect.IsNotNull(objectKey, nameof(objectKey));
				},
				() => data.Length,
				async () => await this.baseStore.PutObjectAsync(objectKey, data, cacheMaxAge, flush, cancellationToken).ConfigureAwait(false),
				EventDefinition.AsyncContentStoreValidator_PutObject).ConfigureAwait(false);
		}

		/// <summary>
		/// Same as the overload above, with the warning duration passed on to the inner store
		/// untouched.
		/// </summary>
		public override async Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration, CancellationToken cancellationToken)
		{
			await PutObjectWrapper(
				objectKey,
				data,
				() =>
				{
					ChkExpect.IsNotNull(objectKey, nameof(objectKey));
				},
				() => data.Length,
				async () => await this.baseStore.PutObjectAsync(objectKey, data, cacheMaxAge, flush, warningDuration, cancellationToken).ConfigureAwait(false),
				EventDefinition.AsyncContentStoreValidator_PutObject).ConfigureAwait(false);
		}

		public override async Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectsAsync(IEnumerable<string> objectKeys, CancellationToken cancellationToken)
		{
			var result = await this.baseStore.DeleteObjectsAsync(objectKeys, cancellationToken).ConfigureAwait(false);

			// On partial failure both the requested keys and the failed keys are logged as
			// comma-joined lists; on success only the requested list is logged.
			if (!result.success)
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObjects_Partial, this.ContentStoreType.ToString(), string.Join(",", objectKeys), string.Join(",", result.failedKeys), null);
			}
			else
			{
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreValidator_DeleteObjects, this.ContentStoreType.ToString(), string.Join(",", objectKeys), null);
			}

			return result;
		}

		/// <summary>
		/// Tagging and folder creation pass straight through without checks or logging.
		/// </summary>
		public override async Task TagObjectAsync(string objectKey, IEnumerable<(string Key, string Value)> tags, CancellationToken cancellationToken)
		{
			await this.baseStore.TagObjectAsync(objectKey, tags, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<bool> CreateFolderAsync(string folderKey, CancellationToken token)
		{
			return await this.baseStore.CreateFolderAsync(folderKey, token).ConfigureAwait(false);
		}

		protected override void CleanupDisposableObjects()
		{
			// Disposing the wrapper disposes the wrapped store it holds.
			this.baseStore.Dispose();
		}

		/// <summary>
		/// The wrapper holds no unmanaged resources of its own, so there is nothing to release
		/// here.
		/// </summary>
		protected override void CleanupUnmanagedResources()
		{
		}
	}
}
