/*
 * Defines a base for asynchronous content stores: subclasses supply single-object and
 * single-folder operations, and this class builds the batch operations on top of them. Each batch
 * method starts one task per item, awaits all of them with Task.WhenAll, and then reports per-item
 * results or errors. Enumeration wrappers forward to the abstract enumerators and can drop folder
 * entries. Folder deletion goes through DeleteFoldersAsync, which checks each key first and
 * collects the keys whose delete failed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
	/// <summary>
	/// Subclasses implement storage access, and the public batch methods here only fan out calls to
	/// those members.
	/// </summary>
	public abstract class AsyncContentStoreBase : SafeDisposable, IAsyncContentStore
	{
		public abstract ContentStoreType ContentStoreType { get; set; }

		public ContentStoreArguments ContentStoreArgs { get; }

		/// <summary>
		/// CopyObjectsToOtherContentStoreAsync compares this value, ignoring case, with another
		/// store's root to decide whether both stores are the same.
		/// </summary>
		public abstract string ContentStoreRoot { get; }

		public abstract bool PreserveCase { get; set; }

		/// <summary>
		/// The arguments are stored as given, with no null check.
		/// </summary>
		protected AsyncContentStoreBase(ContentStoreArguments contentStoreArguments)
		{
			this.ContentStoreArgs = contentStoreArguments;
		}

		public abstract Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken);

		public abstract Task<Stream> GetObjectWithoutRetryAsync(string objectKey, CancellationToken cancellationToken);

		public abstract Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		public abstract Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		public abstract Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		public abstract Task PutObjectAsync(string objectKey, Stream data, CancellationToken cancellationToken);

		public abstract Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, CancellationToken cancellationToken);

		public abstract Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration, CancellationToken cancellationToken);
		
		public abstract Task<bool> FolderExistsAsync(string folderKey, CancellationToken token);

		public abstract Task<bool> FileExistsAsync(string fileKey, CancellationToken token);

		public abstract Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken);
		
		public abstract Task<bool> CreateFolderAsync(string folderKey, CancellationToken token);

		protected abstract Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, CancellationToken cancellationToken);

		protected abstract Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken);

		/// <summary>
		/// The subclass enumerator receives no folder filter, so folder entries are removed
		/// afterwards when includeFolderObjects is false. The filter is a deferred Where, so it
		/// runs each time the returned sequence is enumerated.
		/// </summary>
		public async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(cancellationToken, nameof(cancellationToken));
			cancellationToken.ThrowIfCancellationRequested();
			var objects = await EnumerateSubFolderAsync(subFolderKey, recursive, cancellationToken)
				.ConfigureAwait(false);
			if (!includeFolderObjects)
			{
				objects = objects.Where(obj => obj.IsFile);
			}
			return objects;
		}

		/// <summary>
		/// Works like the overload above, but also passes ignorableFolderObjectKeys through to the
		/// subclass enumerator unchanged.
		/// </summary>
		public async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(cancellationToken, nameof(cancellationToken));
			cancellationToken.ThrowIfCancellationRequested();
			var objects = await EnumerateSubFolderAsync(subFolderKey, recursive, ignorableFolderObjectKeys, cancellationToken)
				.ConfigureAwait(false);
			if (!includeFolderObjects)
			{
				objects = objects.Where(obj => obj.IsFile);
			}
			return objects;
		}

		public abstract Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		/// <summary>
		/// Every pair gets its own Task.Run, so all copies run at once with no limit on
		/// concurrency. The result holds one (sourceKey, success) entry per pair, in input order,
		/// because Task.WhenAll keeps the order of its tasks. An exception thrown by
		/// CopyObjectAsync is not caught here and faults the whole call.
		/// </summary>
		public async Task<IEnumerable<(string objectKey, bool success)>> CopyObjectsAsync(
			IEnumerable<(string sourceKey, string targetKey)> sourceDestinationPairs, CancellationToken cancellationToken)
		{
			var copyTasks = new List<Task<(string objectKey, bool success)>>();
			foreach (var keys in sourceDestinationPairs)
			{
				var copyTask = Task.Run(async () =>
				{
					var success = await CopyObjectAsync(keys.sourceKey, keys.targetKey, cancellationToken).ConfigureAwait(false);
					return (keys.sourceKey, success);
				});
				copyTasks.Add(copyTask);
			}
			return await Task.WhenAll(copyTasks).ConfigureAwait(false);
		}

		public abstract Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken);

		/// <summary>
		/// The source is enumerated twice, once by Any and once by foreach, so it must give the
		/// same items each time. PutObjectAsync is called directly rather than through Task.Run, so
		/// each call runs synchronously on the caller's thread until its first await. If any upload
		/// fails, the awaited WhenAll rethrows the first failure.
		/// </summary>
		public async Task PutObjectsAsync(IEnumerable<(string localPath, string remoteKey)> localRemoteObjectKeys, CancellationToken cancellationToken)
		{
			ChkArg.IsNotNull(localRemoteObjectKeys, nameof(localRemoteObjectKeys));
			if (localRemoteObjectKeys.Any())
			{
				var putTasks = new List<Task>();

				foreach (var localRemote in localRemoteObjectKeys)
				{
					putTasks.Add(PutObjectAsync(localRemote.remoteKey, localRemote.localPath, cancellationToken));
				}

				await Task.WhenAll(putTasks).ConfigureAwait(false);
			}
		}

		public async Task<IEnumerable<(string objectKey, bool success)>> CopyObjectsToOtherContentStoreAsync(
			IEnumerable<(string sourceKey, string targetKey)> sourceDestinationPairs, IAsyncContentStore destinationContentStore, CancellationToken cancellationToken)
		{
			if (string.Equals(ContentStoreRoot, destinationContentStore.ContentStoreRoot, StringComparison.InvariantCultureIgnoreCase))
			{
				return await CopyObjectsAsync(sourceDestinationPairs, cancellationToken).ConfigureAwait(false);
			}

			var copyTasks = new List<Task<(string objectKey, bool success)>>();
			foreach (var keys in sourceDestinationPairs)
			{
				var copyTask = Task.Run(async () =>
				{
					var success = await CopyObjectToOtherContentStoreAsync(keys.sourceKey, keys.targetKey, destinationContentStore, cancellationToken).ConfigureAwait(false);
					return (keys.sourceKey, success);
				});
				copyTasks.Add(copyTask);
			}
			return await Task.WhenAll(copyTasks).ConfigureAwait(false);
		}

		/// <summary>
		/// Unlike the copy methods, per-item failures are caught and returned as (exception,
		/// remoteKey) pairs instead of being thrown. An empty result means every download
		/// succeeded. The token is also passed to Task.Run, so a task whose token is cancelled
		/// before it starts ends as cancelled. WhenAll then throws an OperationCanceledException
		/// instead of recording the error.
		/// </summary>
		public async Task<IEnumerable<(Exception exception, string remoteKey)>> GetObjectsAsync(IEnumerable<(string remoteKey, string localKey)> localRemoteObjectKeys, CancellationToken cancellationToken)
		{
			var getTasks = new List<Task>();
			var errors = new ConcurrentBag<(Exception exception, string remoteKey)>();
			foreach (var (remoteObjectKey, localObjectKey) in localRemoteObjectKeys)
			{
				getTasks.Add(Task.Run(async () =>
				{
					try
					{
						await GetObjectAsync(remoteObjectKey, localObjectKey, cancellationToken).ConfigureAwait(false);
					}
					catch(Exception ex)
					{
						errors.Add((ex, remoteObjectKey));
					}
				}, cancellationToken));
			}

			await Task.WhenAll(getTasks.ToArray()).ConfigureAwait(false);
			return errors;
		}

		public abstract Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken);

		public abstract Task<bool> DeleteObjectAsync(string objectKey, bool deleteAllFileVersions, CancellationToken cancellationToken);

		public abstract Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		public abstract Task<long> CopyFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken);

		public abstract Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken);

		public abstract Task<long> DeleteFolderAsync(string folderKey, bool deleteAllFileVersions, CancellationToken cancellationToken);

		/// <summary>
		/// With an empty folderKeys list, WhenAll completes at once and the result is (true,
		/// empty). If the token is already cancelled, nothing runs and the result is (false,
		/// empty). The argument checks run before the try block, so they throw to the caller.
		/// </summary>
		public async Task<(bool Success, IEnumerable<string> FailedKeys)>
			DeleteFoldersAsync(IEnumerable<string> folderKeys, CancellationToken cancellationToken)
		{
			var failedKeys = new List<string>();
			var success = false;
			ChkArg.IsNotNull(folderKeys, nameof(folderKeys));
			ChkArg.IsNotNull(cancellationToken, nameof(cancellationToken));

			try
			{
				if (!cancellationToken.IsCancellationRequested)
				{
					var deleteTaskList = new List<Task<(bool IsSuccess, string FolderKey)>>();
					foreach (var folderKey in folderKeys)
					{
						// DeleteFoldersAsyncInternal is an async method, so its argument-check
						// exceptions become faulted tasks rather than being thrown here. That
						// makes WhenAll throw, which leads to the catch below.
						deleteTaskList.Add(DeleteFoldersAsyncInternal(folderKey, cancellationToken));
					}
					var result = await Task.WhenAll(deleteTaskList).ConfigureAwait(false);

					// This line is reached only when every task finished, so a folder whose delete
					// threw shows up here as IsSuccess false.
					failedKeys.AddRange(result.Where(r => !r.IsSuccess).Select(r => r.FolderKey));

					success = !failedKeys.Any();
				}
			}
			catch (Exception ex)
			{
				// When this path runs, failedKeys stays empty, so callers see (false, empty) and
				// learn nothing about which keys were involved.
				ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreBase_DeleteFoldersInternal_Failed, string.Join(", ", folderKeys), ex);
				success = false;
			}

			return (success, failedKeys);
		}

		/// <summary>
		/// Returns (false, folderKey) when the token is cancelled or DeleteFolderAsync throws. The
		/// returned count of deleted objects is discarded, so a delete that removed zero objects
		/// still counts as a success.
		/// </summary>
		private async Task<(bool success, string folderKey)> DeleteFoldersAsyncInternal(string folderKey, CancellationToken token)
		{
			var success = false;
			// Example: a key of "/" or "\\" fails the next check. A blank or whitespace-only key
			// fails this one.
			ChkArg.IsNotNullOrWhiteSpace(folderKey, nameof(folderKey));
			// safety check to protect against unintentional deletion of the contentstore's root folder
			ChkArg.IsTrue(folderKey != "/" && folderKey != @"\", "Deleting top level contentstore folder is disallowed");

			if (!token.IsCancellationRequested)
			{
				try
				{
					await DeleteFolderAsync(folderKey, token).ConfigureAwait(false);
					success = true;
				}
				catch (Exception ex)
				{
					success = false;
					ApplicationLogger.LogSafe(EventDefinition.AsyncContentStoreBase_DeleteFoldersInternal_Failed, folderKey, ex);
				}
			}

			return (success, folderKey);
		}

		public abstract Task<long> MoveFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken);

		public abstract Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken);

		public abstract Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectsAsync(IEnumerable<string> keys, CancellationToken cancellationToken);
		
		public abstract Task TagObjectAsync(string objectKey, IEnumerable<(string Key, string Value)> tags, CancellationToken cancellationToken);
	}
}
