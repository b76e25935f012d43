/*
 * Declares the contract of an asynchronous content store and of the factory that creates one.
 * Objects are addressed by string keys. Every operation returns a Task and takes a cancellation
 * token, so any call can be awaited and cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
	/// <summary>
	/// The asynchronous form of a content store: the members of <see cref="AsyncContentStoreBase"/> that its callers use
	/// on the stores the factories hand out. Callers own the store they are handed and dispose it.
	/// </summary>
	public interface IAsyncContentStore : IDisposable
	{
		/// <summary>
		/// Settable by callers. The ContentStoreType values used in this document are Web, Data,
		/// Logs, Downloads and Archive.
		/// </summary>
		ContentStoreType ContentStoreType { get; set; }

		string ContentStoreRoot { get; }

		bool PreserveCase { get; set; }

		Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken);

		/// <summary>
		/// Writes the object to a file at localPath instead of returning a stream. The next member
		/// takes the same three arguments.
		/// </summary>
		Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		/// <summary>
		/// Takes many pairs of remote and local keys in one call. Each returned entry pairs an
		/// exception with a remote key, so errors can be reported per object.
		/// </summary>
		Task<IEnumerable<(Exception exception, string remoteKey)>> GetObjectsAsync(IEnumerable<(string remoteKey, string localKey)> localRemoteObjectKeys, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, Stream data, CancellationToken cancellationToken);

		Task<bool> FolderExistsAsync(string folderKey, CancellationToken token);

		Task<bool> FileExistsAsync(string fileKey, CancellationToken token);

		Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken);

		Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, CancellationToken cancellationToken);

		/// <summary>
		/// The same listing as the overload above, plus a set of folder object keys passed in as
		/// ignorable.
		/// </summary>
		Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken);

		Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		/// <summary>
		/// The target is another IAsyncContentStore, so the copy can go from this store to a
		/// different one.
		/// </summary>
		Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken);

		Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken);

		Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken);

		Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken);
	}

	/// <summary>
	/// Hands out the asynchronous content stores that its callers take, as <see cref="AsyncContentStoreFactory"/> does.
	/// </summary>
	public interface IAsyncContentStoreFactory
	{
		/// <summary>
		/// Both factory methods take ContentStoreArguments, which hold a separate root for each
		/// store type, as AsyncS3Wrapper reads them.
		/// </summary>
		IAsyncContentStore GetWebContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetDataContentStore(ContentStoreArguments contentStoreArguments);
	}
}
