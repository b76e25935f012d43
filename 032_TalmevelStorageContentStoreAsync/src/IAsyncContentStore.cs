using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
	/// <summary>
	/// The asynchronous form of a content store: the public surface of <see cref="AsyncContentStoreBase"/>. Callers own the
	/// store they are handed and dispose it.
	/// </summary>
	public interface IAsyncContentStore : IDisposable
	{
		ContentStoreType ContentStoreType { get; set; }

		ContentStoreArguments ContentStoreArgs { get; }

		string ContentStoreRoot { get; }

		bool PreserveCase { get; set; }

		Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken);

		Task<Stream> GetObjectWithoutRetryAsync(string objectKey, CancellationToken cancellationToken);

		Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		Task<IEnumerable<(Exception exception, string remoteKey)>> GetObjectsAsync(IEnumerable<(string remoteKey, string localKey)> localRemoteObjectKeys, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, Stream data, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, CancellationToken cancellationToken);

		Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration, CancellationToken cancellationToken);

		Task PutObjectsAsync(IEnumerable<(string localPath, string remoteKey)> localRemoteObjectKeys, CancellationToken cancellationToken);

		Task<bool> FolderExistsAsync(string folderKey, CancellationToken token);

		Task<bool> FileExistsAsync(string fileKey, CancellationToken token);

		Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken);

		Task<bool> CreateFolderAsync(string folderKey, CancellationToken token);

		Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, CancellationToken cancellationToken);

		Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(string subFolderKey, bool recursive, bool includeFolderObjects, IEnumerable<string> ignorableFolderObjectKeys, CancellationToken cancellationToken);

		Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		Task<IEnumerable<(string objectKey, bool success)>> CopyObjectsAsync(IEnumerable<(string sourceKey, string targetKey)> sourceDestinationPairs, CancellationToken cancellationToken);

		Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken);

		Task<IEnumerable<(string objectKey, bool success)>> CopyObjectsToOtherContentStoreAsync(IEnumerable<(string sourceKey, string targetKey)> sourceDestinationPairs, IAsyncContentStore destinationContentStore, CancellationToken cancellationToken);

		Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken);

		Task<bool> DeleteObjectAsync(string objectKey, bool deleteAllFileVersions, CancellationToken cancellationToken);

		Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectsAsync(IEnumerable<string> keys, CancellationToken cancellationToken);

		Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken);

		Task<long> CopyFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken);

		Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken);

		Task<long> DeleteFolderAsync(string folderKey, bool deleteAllFileVersions, CancellationToken cancellationToken);

		Task<(bool Success, IEnumerable<string> FailedKeys)> DeleteFoldersAsync(IEnumerable<string> folderKeys, CancellationToken cancellationToken);

		Task<long> MoveFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken);

		Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken);

		Task TagObjectAsync(string objectKey, IEnumerable<(string Key, string Value)> tags, CancellationToken cancellationToken);
	}

	/// <summary>
	/// Hands out one asynchronous content store per purpose, as <see cref="AsyncContentStoreFactory"/> does.
	/// </summary>
	public interface IAsyncContentStoreFactory
	{
		IAsyncContentStore GetWebContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetDataContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetLogsContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetArchiveContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetDownloadsContentStore(ContentStoreArguments contentStoreArguments);

		IAsyncContentStore GetSpecifiedContentStore(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType);

		IAsyncContentStore GetUnspecifiedContentStore(ContentStoreArguments contentStoreArguments);
	}
}
