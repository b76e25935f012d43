using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using static Talmevel.Common.Win32;
using static Talmevel.Common.Win32.API;
using Talmevel.Log.Application;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Utilities;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
 
namespace Talmevel.Storage
{
	/// <summary>
	/// Content store backed by a Windows share. Every key is mapped under the root chosen by
	/// ContentStoreType, and each Async method runs its blocking counterpart on the thread pool.
	/// </summary>
	public class UNCContentStore : AsyncContentStoreBase, IContentStore
	{
		/// <summary>
		/// Bit flags for the different stores, must increase in units of 2
		/// </summary>
		private ContentStoreType _contentStoreType;
 
		/// <summary>
		/// Load current content store root
		/// </summary>
		public override string ContentStoreRoot
		{
			get
			{
				string contentStoreRoot = null;
 
				if (ContentStoreArgs != null)
				{
					switch (_contentStoreType)
					{
						case ContentStoreType.Web:
							contentStoreRoot = ContentStoreArgs.WebContentStoreRoot;
							break;
						case ContentStoreType.Data:
							contentStoreRoot = ContentStoreArgs.DataContentStoreRoot;
							break;
						case ContentStoreType.Logs:
							contentStoreRoot = ContentStoreArgs.LogStoreRoot;
							break;
						case ContentStoreType.Downloads:
							contentStoreRoot = ContentStoreArgs.DownloadContentStoreRoot;
							break;
						case ContentStoreType.Archive:
							contentStoreRoot = ContentStoreArgs.ArchiveContentStoreRoot;
							break;
						default:
							throw new NotImplementedException();
					}
				}
 
				// This throws when ContentStoreArgs is null or the selected root is null or empty.
				ChkExpect.IsNotNullOrEmpty(contentStoreRoot, "Expected content store root to be non-null. ContentStoreType:{0}", this._contentStoreType);
 
				return contentStoreRoot;
			}
		}
 
		/// <inheritdoc />
		public override ContentStoreType ContentStoreType
		{
			get
			{
				return _contentStoreType; 
			}
			set
			{
				// The value is stored before it is validated. An unsupported type still stays set
				// after the exception.
				_contentStoreType = value;
 
				switch (value) {
					case ContentStoreType.Web:
					case ContentStoreType.Data:
					case ContentStoreType.Logs:
					case ContentStoreType.Downloads:
					case ContentStoreType.Archive:
						break;
					default:
						throw new NotImplementedException();
				}
			}
		}
 
		/// <inheritdoc />
		public override bool PreserveCase
		{
			get { return false; }
			// Keys are always treated case-insensitively, and this setting is fixed.
			set { throw new NotImplementedException("PreserveCase cannot be changed."); }
		}
 
		/// <summary>
		/// Constructor. Takes a ContentStoreArguments object as a parameter.
		/// </summary>
		public UNCContentStore(ContentStoreArguments contentStoreArguments) : base(contentStoreArguments)
		{
			// The store uses Win32 file APIs, so construction fails on any other platform.
			ChkExpect.IsTrue(RuntimeInformation.IsOSPlatform(OSPlatform.Windows), "UNC content stores only work on Windows");
		}

		/// <summary>
		/// For the file-system store, which keeps this store's behaviour on a local or mounted folder of any platform.
		/// </summary>
		protected UNCContentStore(ContentStoreArguments contentStoreArguments, bool anyPlatform) : base(contentStoreArguments)
		{
		}
 
		/// <summary>
		/// Get an object from the content store and return as a Stream
		/// </summary>
		public Stream GetObject(string objectKey)
		{
			return GetObjectWithoutRetry(objectKey);
		}
 
		/// <inheritdoc />
		public override async Task<Stream> GetObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			// The token can only stop the work before it starts. Once GetObject is running, it is
			// not cancelled.
			return await Task.Run(() => GetObject(objectKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public Stream GetObjectWithoutRetry(string objectKey)
		{
			string uncPath = DetermineUNCPath(objectKey);
			// FileShare.Read lets other readers open the object at the same time, but refuses
			// writers while the stream is open.
			return Win32.FileOpen(uncPath, FileMode.Open, FileAccess.Read, FileShare.Read, EFileAttributes.Archive);
		}
 
		/// <inheritdoc />
		public override async Task<Stream> GetObjectWithoutRetryAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => GetObjectWithoutRetry(objectKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Download an object from the content store to a local file
		/// </summary>
		public void GetObject(string objectKey, string localPath)
		{
			GetObjectWithoutRetry(objectKey, localPath);
		}
 
		/// <inheritdoc />
		public void GetObjectWithoutRetry(string objectKey, string localPath)
		{
			string sourcePath = DetermineUNCPath(objectKey);
 
			// The source is opened first so that a missing object fails here, before any link is
			// attempted. The read handle stays open while the link is made.
			using (GetObject(objectKey)) // "Touch" the destination file, ensuring that it exists
			{
				// The local path becomes a hard link to the stored file rather than a copy. Both
				// names share one data stream.
				Win32.HardLinkPath(sourcePath, localPath, HardLinkFailureBehavior.Unlink, true);
			}
		}
 
		/// <inheritdoc />
		public override async Task GetObjectWithoutRetryAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await Task.Run(() => GetObjectWithoutRetry(objectKey, localPath), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public void GetObject(string objectKey, string localPath, out int failureCount, out int timeFailedAttempts)
		{
			GetObjectWithoutRetry(objectKey, localPath);
			// No retries are made, so both counts are always 0.
			failureCount = 0;
			timeFailedAttempts = 0;
		}
 
		/// <inheritdoc />
		public override async Task GetObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await Task.Run(() => 
				{
					GetObject(objectKey, localPath, out _, out _);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
		
		/// <summary>
		/// Upload an object to the content store from a local file.
		/// Parameter contentStoreObject is IContentStore Object that represents the target file's content store.
		/// </summary>
		public void PutObject(string objectKey, string localPath)
		{
			Win32.CopyPath(localPath, DetermineUNCPath(objectKey), true);
		}

		/// <inheritdoc />
		public override async Task PutObjectAsync(string objectKey, string localPath, CancellationToken cancellationToken)
		{
			await Task.Run(() => 
				{
					PutObject(objectKey, localPath);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public void PutObject(string objectKey, Stream data)
		{
			PutObject(objectKey, data, null, false);
		}
 
		/// <inheritdoc />
		public override async Task PutObjectAsync(string objectKey, Stream data, CancellationToken cancellationToken)
		{
			await Task.Run(() => 
				{
					PutObject(objectKey, data);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public void PutObject(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush)
		{
			PutObject(objectKey, data, cacheMaxAge, flush, null, null, null);
		}
 
		/// <inheritdoc />
		public void PutObject(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration = null, TimeSpan? requestTimeout = null, TimeSpan? retryInterval = null)
		{
			// The timer callback runs when this block is left, after the file stream is closed.
			// The measured time covers opening, copying, flushing and closing. A warning is logged
			// only for a positive warningDuration that was exceeded.
			using (new ActionTimer(null, duration =>
				{
					if (warningDuration != null &&
						warningDuration > TimeSpan.Zero &&
						duration > warningDuration)
					{
						ApplicationLogger.LogSafe(EventDefinition.ContentStore_PutObject_LongDuration, objectKey, duration);
					}
				}))
			{
				string uncPath = DetermineUNCPath(objectKey);
				using FileStream fileStream = Win32.FileOpen(uncPath, FileMode.Create, FileAccess.Write, FileShare.None, EFileAttributes.Archive);
				// Copying starts at the current position of data, not its beginning. The buffer is
				// 64 KiB.
				FileHelpers.CopyStreamToStream(data, fileStream, 65536);
				if (flush) 
				{
					fileStream.Flush();
				}
			}
		}
 
		/// <inheritdoc />
		public override async Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, CancellationToken cancellationToken)
		{
			await Task.Run(() => 
				{
					PutObject(objectKey, data, cacheMaxAge, flush);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public override async Task PutObjectAsync(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush, TimeSpan? warningDuration, CancellationToken cancellationToken)
		{
			await Task.Run(() => 
				{
					PutObject(objectKey, data, cacheMaxAge, flush, warningDuration);
				}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
		
		/// <summary>
		/// Find out if a specific file exists in the content store
		/// </summary>
		public bool FileExists(string objectKey)
		{
			ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");
			
			bool objectExists;
			// Keys ending in a separator never name a file. They return false without touching the
			// share.
			if (objectKey.EndsWith(@"\") || objectKey.EndsWith("/"))
			{
				objectExists = false; // windows definitely doesn't like paths that end in '\'
			}
			else
			{
				objectExists = Win32.FileExists(DetermineUNCPath(objectKey));
			}
			return objectExists;
		}

		/// <summary>
		/// Find out if the given folder path is an existing folder in the store.
		/// </summary>
		public bool FolderExists(string objectKey)
		{
			ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");

			return Win32.DirectoryExists(DetermineUNCPath(objectKey));
		}

		/// <inheritdoc />
		public override Task<bool> FolderExistsAsync(string folderKey, CancellationToken token)
		{
			ChkArg.IsNotNull(token, "token");

			// The token is checked once, before the synchronous check. The task returned has
			// already completed.
			token.ThrowIfCancellationRequested();

			return Task.FromResult(FolderExists(folderKey));
		}

		/// <inheritdoc />
		public override Task<bool> FileExistsAsync(string fileKey, CancellationToken token)
		{
			ChkArg.IsNotNull(token, "token");

			token.ThrowIfCancellationRequested();

			return Task.FromResult(FileExists(fileKey));
		}

		/// <summary>
		/// Get meta info about a specific file in the content store.
		/// </summary>
		/// <param name="objectKey">Required. Key that identifies the file in the store.</param>
		/// <returns>Returns the meta information, or null if objectKey is not an existing file.</returns>
		public ObjectInfo GetObjectInfo(string objectKey)
		{
			ObjectInfo objectInfo = null;
 
			// Either a file or a directory may be represented, so objectKey may not refer to an actual object.
			if (FileExists(objectKey))
			{
				// This lists the file's own path, so exactly one entry is expected. Single throws
				// if the file disappears after the existence check.
				NativeFileSystemInfo nativeInfo =
					Win32
						.GetFileSystemEntries(
							DetermineUNCPath(objectKey),
							"*",
							SearchOption.TopDirectoryOnly,
							StringComparison.InvariantCultureIgnoreCase,
							FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary,
							FileAttributes.Directory // Exclude directories
						)
						.Single();

				objectInfo = CreateObjectInfo(objectKey, nativeInfo);
			}
			else if (FolderExists(objectKey))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(DetermineUNCPath(objectKey));
				// Folders are always reported with size 0 and their last write time.
				objectInfo = new ObjectInfo(objectKey, true /* isFolder */, 0 /* size */, dirInfo.LastWriteTimeUtc);
			}

			return objectInfo;
		}
 
		/// <inheritdoc />
		public override async Task<ObjectInfo> GetObjectInfoAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => GetObjectInfo(objectKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public IEnumerable<ObjectInfo> EnumerateSubFolder(
			string subfolderKey,
			bool recursive,
			bool includeFolderObjects)
		{
			return EnumerateSubFolder(subfolderKey, recursive, includeFolderObjects, Enumerable.Empty<string>());
		}

		/// <inheritdoc />
		public IEnumerable<ObjectInfo> EnumerateSubFolder(
			string subfolderKey,
			bool recursive,
			bool includeFolderObjects,
			IEnumerable<string> ignorableFolderObjectKeys)
		{
			List<ObjectInfo> objects = new List<ObjectInfo>();
 
			// Enumerate all of target entities, filtering out everything we don't want to return.
			var entitiesToEnumerate = Win32.GetFileSystemEntries(
				DetermineUNCPath(subfolderKey),
				"*", 
				recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly,
				StringComparison.InvariantCultureIgnoreCase,
				/**********************  Include Attributes ********************/
				FileAttributes.Archive | // Files that have been modified since last backup.
				FileAttributes.Compressed | // Transparently-uncompressed files.
				FileAttributes.Directory | // Directories.
				FileAttributes.Encrypted | // Transparently-decrypted files.
				FileAttributes.Hidden | // Hidden files.	
				FileAttributes.Normal | // Files has no other attributes.
				FileAttributes.ReadOnly | // Files disallowed in modification.
				FileAttributes.Temporary, // Temporary file; file system avoids writing to the data storage if it can.	
				/*************************** Exclude Attributes ***************************/
				default(FileAttributes) // None; included for completeness
				).ToList();
 
			// This Select is lazy, so each key is standardised again every time the filter tests
			// it.
			ignorableFolderObjectKeys = ignorableFolderObjectKeys.Select(f => f.StandardizePath());

			foreach (NativeFileSystemInfo nativeInfo in entitiesToEnumerate)
			{
				string objectKey;
				bool isFolder;
				// The directory bit is tested alone because folders usually carry other attribute
				// bits as well.
				if ((nativeInfo.Win32NativeData.dwFileAttributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					objectKey = DetermineKeyPath(nativeInfo.Path);
					// Folder keys always end in "/". This is how callers tell them apart from file
					// keys, and how prefix checks against ignorable folders match whole folders.
					if (!objectKey.EndsWith("/"))
					{
						objectKey += "/";
					}

					isFolder = true;
				}
				else
				{
					objectKey = DetermineKeyPath(nativeInfo.Path);
					isFolder = false;
				}

				// Add the object only if it is not within an ignorable folder AND
				// it is either a file or folder objects are requested.
				if (!((recursive || isFolder) && objectKey.IsInFoldersIgnoreCase(ignorableFolderObjectKeys)) &&
					(!isFolder || includeFolderObjects))
				{
					objects.Add(new ObjectInfo(objectKey, isFolder, nativeInfo.Win32NativeData.FileSize, nativeInfo.Win32NativeData.ftLastWriteTime.DateTimeUtc));
				}
			}
 
			return objects;
		}
 
		/// <inheritdoc />
		protected override async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(
			string subfolderKey, 
			bool recursive, 
			CancellationToken cancellationToken)
		{
			// Enumerate all contained objects but include folders as well.
			return await Task.Run(() => EnumerateSubFolder(subfolderKey, recursive, includeFolderObjects: true), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		protected override async Task<IEnumerable<ObjectInfo>> EnumerateSubFolderAsync(
			string subfolderKey,
			bool recursive,
			IEnumerable<string> ignorableFolderObjectKeys,
			CancellationToken cancellationToken)
		{
			// Enumerate all contained objects but include folders as well.
			return await Task.Run(() => EnumerateSubFolder(subfolderKey, recursive, includeFolderObjects: true, ignorableFolderObjectKeys), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Copy a file to another location in the content store
		/// </summary>
		/// <returns>True if successful, false otherwise, result not properly dispose</returns>
		public bool CopyObject(string sourceKey, string targetKey)
		{
			bool objectCopied = false;
 
			string sourcePath = DetermineUNCPath(sourceKey);
			string targetPath = DetermineUNCPath(targetKey);

			// if file exists, copy to network storage location
			if (Win32.FileExists(sourcePath))
			{
				// If the source and target are the same, Win32.CopyPath will throw.
				// To avoid the issue, we just return if sourceKey is the same as targetKey.
				// Return value for copying to the same file path is treated as successful.
				//
				// This matches the S3 implementation                                                                                                      
				if (!string.Equals(sourcePath, targetPath, StringComparison.OrdinalIgnoreCase))
				{
					Win32.CopyPath(sourcePath, targetPath, true);
				}

				objectCopied = true;
			}
 
			return objectCopied;
		}
 
		/// <inheritdoc />
		public override async Task<bool> CopyObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => CopyObject(sourceKey, targetKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Copy the specified object from this content store to the content store argument
		/// </summary>
		/// <returns>True if successful, false otherwise, result not properly disposed</returns>
		public bool CopyObjectToOtherContentStore(string sourceKey, string targetKey, IContentStore targetStore)
		{
			bool objectCopied = false;
			using (ScratchSpace scratchSpace = new ScratchSpace())
			{
				// get source object into scratch space on local machine
				string scratchPath = scratchSpace.GetFullPath(sourceKey);
				GetObject(sourceKey, scratchPath);
 
				// put scratch object on network target
				targetStore.PutObject(targetKey, scratchPath);
				objectCopied = true;
			}
 
			return objectCopied;
		}
 
		/// <inheritdoc />
		public override async Task<bool> CopyObjectToOtherContentStoreAsync(string sourceKey, string targetKey, IAsyncContentStore targetStore, CancellationToken cancellationToken)
		{
			bool objectCopied = false;
 
			// if file exists, copy to target content store
			if (FileExists(sourceKey))
			{
				// The UNC path itself is passed as the local path, so the target store reads
				// straight from the share with no scratch copy. A missing source returns false
				// here, whereas the blocking version throws.
				await targetStore.PutObjectAsync(targetKey, DetermineUNCPath(sourceKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				objectCopied = true;
			}
 
			return objectCopied;
		}
 
		/// <summary>
		/// Delete a file from the content store
		/// </summary>
		/// <remarks>
		/// This function is allowed to return false, which signals that the file did not exist.
		/// This function may also throw directly, indicating an error trying to delete the file.
		/// </remarks>
		public bool DeleteObject(string objectKey)
		{
			ChkArg.IsNotNullOrEmpty(objectKey, "Cannot delete top-level object");
 
			bool objectDeleted = false;
 
			string sourcePath = DetermineUNCPath(objectKey);

			// Determine the full UNC path of root content store directory including the trailing '\' (padded in by default)
			string rootUNCPath = DetermineUNCPath("");

			// We want to disallow users deleting the root directory of the content store. So check that the source path is not equal to the UNC content store root.
			ChkArg.IsFalse(
				string.Equals(sourcePath, rootUNCPath, StringComparison.InvariantCultureIgnoreCase),
				"Cannot delete top-level contentStore object ({0}).",
				objectKey
			);

			// if file exists, delete it
			if (Win32.FileExists(sourcePath))
			{
				// Only files are deleted here. A folder key returns false and leaves the folder in
				// place.
				Win32.DeletePath(sourcePath);
				objectDeleted = true;
			}
 
			return objectDeleted;
		}
 
		/// <inheritdoc />
		public override async Task<bool> DeleteObjectAsync(string objectKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => DeleteObject(objectKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public bool DeleteObject(string objectKey, bool deleteAllFileVersions)
		{
			// this content store doesn't have versions. Just delete the object.
			return DeleteObject(objectKey);
		}
 
		/// <inheritdoc />
		public override async Task<bool> DeleteObjectAsync(string objectKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			return await Task.Run(() => DeleteObject(objectKey, deleteAllFileVersions), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Move an object from one key to another in the content store
		/// </summary>
		public bool MoveObject(string sourceKey, string targetKey)
		{
			ChkArg.IsNotNullOrEmpty(sourceKey, "Cannot move top-level object");
 
			bool sourceObjectMoved = false;
 
			string sourcePath = DetermineUNCPath(sourceKey);
			string targetPath = DetermineUNCPath(targetKey);

			// Determine the full UNC path of root content store directory including the trailing '\' (padded in by default)
			string rootUNCPath = DetermineUNCPath("");

			// We want to disallow users moving the root directory of the content store. So check that the source path is not equal to the UNC content store root.
			ChkArg.IsFalse(
				string.Equals(sourcePath, rootUNCPath, StringComparison.InvariantCultureIgnoreCase),
				"Cannot move top-level contentStore object ({0}).",
				sourceKey
			);

			// if file exists, move it to network storage location
			if (Win32.FileExists(sourcePath))
			{
				// If the source and target are the same, Win32.MovePath will throw.
				// To avoid the issue, we just return if sourceKey is the same as targetKey.
				// Return value for copying to the same file path is treated as successful.
				//
				// This matches the S3 implementation. Otherwise, the file is deleted from 
				// both source and target keys on different content store api calls.
				if (!string.Equals(sourcePath, targetPath, StringComparison.OrdinalIgnoreCase))
				{
					// A move onto the same path, ignoring case, is skipped but still reported as
					// moved.
					Win32.MovePath(sourcePath, targetPath, true);
				}

				sourceObjectMoved = true;
			}
 
			return sourceObjectMoved;
		}
 
		/// <inheritdoc />
		public override async Task<bool> MoveObjectAsync(string sourceKey, string targetKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => MoveObject(sourceKey, targetKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Creates a folder locally within the UNC content store root.
		/// This is unnecessary because Put Object creates the nested folder structure anyway, but seems cleaner
		/// then depending on the behavior so the method is implemented nonetheless.
		/// </summary>
		/// <param name="folderKey">The key of the folder to create</param>
		/// <returns><see langword="true"/> if the folder was created. <see langword="false"/> if the folder exists already.</returns>
		public bool CreateFolder(string folderKey)
		{
			ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");

			try
			{
				return System.IO.Directory.CreateDirectory(DetermineUNCPath(folderKey)) != null;
			}
			catch (IOException ioEx)
			{
				// Only an already-exists error is handled here. Every other I/O error propagates
				// to the caller.
				if (WinError.FromHResult(ioEx.HResult) == WinError.ALREADY_EXISTS)
				{
					return System.IO.Directory.Exists(folderKey);
				}

				throw;
			}
		}

		/// <inheritdoc />
		public override Task<bool> CreateFolderAsync(string folderKey, CancellationToken token)
		{
			// This runs synchronously on the caller's thread, and the token is never observed.
			return Task.FromResult(CreateFolder(folderKey));
		}

		/// <summary>
		/// Recursively copies all the objects in folder 'sourceFolder' to folder 'targetFolder'.
		/// Returns the number of copied objects.
		/// </summary>
		/// <param name="sourceFolder"></param>
		/// <param name="targetFolder"></param>
		/// <returns></returns>
		public long CopyFolder(string sourceFolder, string targetFolder)
		{
			string sourcePath = DetermineUNCPath(sourceFolder);
			string targetPath = DetermineUNCPath(targetFolder);
 
			long countOfObjectsCopied = 0;
 
			// For every item in sourceFolder folder including objects and folder meta files
			foreach (ObjectInfo info in EnumerateSubFolder(sourceFolder, true, true))
			{
				// determine target key from (possibly) recursively found keys
				string targetKey = Win32.PathCombine(targetFolder, Win32.StripPathPrepend(sourceFolder, info.ObjectKey));
 
				// Create an empty folder pointer file or copy an object from source to target
				if (info.IsFolder)
				{
					// Folder entries are recreated as folders. A folder that cannot be created is
					// logged and not counted, and the copy goes on.
					if (CreateFolder(targetKey))
					{
						++countOfObjectsCopied;
					}
					else
					{
						ApplicationLogger.LogSafe(EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed, sourceFolder, targetFolder, info.ObjectKey);
					}
				}
				else
				{
					if (CopyObject(info.ObjectKey, targetKey))
					{
						++countOfObjectsCopied;
					}
					else
					{
						ApplicationLogger.LogSafe(EventDefinition.ContentStore_CopyFolder_ObjectCopyFailed, sourceFolder, targetFolder, info.ObjectKey);
					}
				}
			}

			return countOfObjectsCopied;
		}

		/// <inheritdoc />
		public override async Task<long> CopyFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			return await Task.Run(() => CopyFolder(sourceFolder, targetFolder), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Recursively delete all the objects in the folder specified by folderKey and the base object.
		/// </summary>
		/// <returns>Count of objects deleted.</returns>
		public long DeleteFolder(string folderKey)
		{
			ChkArg.IsNotNullOrEmpty(folderKey, "Cannot move top-level object");
 
			string sourcePath = DetermineUNCPath(folderKey);

			// Determine the full UNC path of root content store directory including the trailing '\' (padded in by default)
			string rootUNCPath = DetermineUNCPath("");

			// We want to disallow users deleting the root directory of the content store. So check that the source path is not equal to the UNC content store root.
			ChkArg.IsFalse(
				string.Equals(sourcePath, rootUNCPath, StringComparison.InvariantCultureIgnoreCase),
				"Cannot delete top-level contentStore object ({0}).",
				folderKey
			);

			long countOfObjectsDeleted = 0;
 
			try
			{
				// if file exists, delete it
				if (Win32.DirectoryExists(sourcePath))
				{
					// The count is taken before deleting and includes every nested file and
					// folder. The base folder adds one.
					countOfObjectsDeleted = EnumerateSubFolder(folderKey, true, true).Count();
					countOfObjectsDeleted++; // count the base folder as well

					// Delete the folder even if it contains read-only objects
					Win32.DeletePath(sourcePath);
				}
			}
			catch (FileNotFoundException)
			{
				// in case the file is deleted between the time we check if it exists 
				// and the time we actually call 'Win32.DeletePath'.
			}
 
			return countOfObjectsDeleted;
		}
 
		/// <inheritdoc />
		public override async Task<long> DeleteFolderAsync(string folderKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => DeleteFolder(folderKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public long DeleteFolder(string folderKey, bool deleteAllFileVersions)
		{
			// this content store doesn't have versions. Just delete the object.
			return DeleteFolder(folderKey);
		}
 
		/// <inheritdoc />
		public override async Task<long> DeleteFolderAsync(string folderKey, bool deleteAllFileVersions, CancellationToken cancellationToken)
		{
			return await Task.Run(() => DeleteFolder(folderKey, deleteAllFileVersions), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Recursively moves all the objects in folder 'sourceFolder' to folder 'targetFolder'.
		/// Folder 'sourceFolder' is deleted and subsequent folders are recursively deleted if
		/// there is no other content in the folders.
		/// </summary>
		/// <param name="sourceFolder"></param>
		/// <param name="targetFolder"></param>
		/// <returns></returns>
		public long MoveFolder(string sourceFolder, string targetFolder)
		{
			ChkArg.IsNotNullOrEmpty(sourceFolder, "Cannot move top-level object");
 
			long countOfObjectsMoved = 0;
 
			string sourcePath = DetermineUNCPath(sourceFolder);
			string targetPath = DetermineUNCPath(targetFolder);

			// Determine the full UNC path of root content store directory including the trailing '\' (padded in by default)
			string rootUNCPath = DetermineUNCPath("");

			// We want to disallow users moving the root directory of the content store. So check that the source path is not equal to the UNC content store root.
			ChkArg.IsFalse(
				string.Equals(sourcePath, rootUNCPath, StringComparison.InvariantCultureIgnoreCase),
				"Cannot move top-level contentStore object ({0}).",
				sourcePath
			);

			// If the source and target are the same, Win32.MovePath will throw.
			// To avoid the issue, we just return if sourceKey is the same as targetKey.
			// Return value is treated as number of objects moved during the operation (not
			// 1 if the directory is moved eg.). This matches behavior of S3 implementation.
			if (string.Equals(sourcePath, targetPath, StringComparison.OrdinalIgnoreCase))
			{
				// When the source and target are the same path, the items are copied onto
				// themselves and counted. Nothing is removed.
				countOfObjectsMoved = CopyFolder(sourceFolder, targetFolder);
			}
			else if (Win32.DirectoryExists(sourcePath))
			{
				if (!Win32.DirectoryExists(targetPath))
				{
					// Windows will not move a folder successfully when source == target
					countOfObjectsMoved = EnumerateSubFolder(sourceFolder, true, true).LongCount();
					Win32.MovePath(sourcePath, targetPath, true);
				}
				else // targetFolder does exist
				{
					countOfObjectsMoved = CopyFolder(sourceFolder, targetFolder);
					// The source is removed only if at least one item was copied. An empty source
					// folder stays in place.
					if (countOfObjectsMoved > 0)
					{
						// Delete the original folder as the move operation is completed.
						// We could also do this by copying each objects individually and
						// deleting each one, but Win32.DeletePath handles read-only objects
						// properly while this wouldn't.
						DeleteFolder(sourceFolder);
					}
				}
			}
			
			return countOfObjectsMoved;
		}
 
		/// <inheritdoc />
		public override async Task<long> MoveFolderAsync(string sourceFolder, string targetFolder, CancellationToken cancellationToken)
		{
			return await Task.Run(() => MoveFolder(sourceFolder, targetFolder), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <summary>
		/// Joins multiple local objects into one single object in the UNC content store.
		/// </summary>
		/// <param name="sourceKeys">The source keys of the objects being joined</param>
		/// <param name="targetKey">The target key of the combined object to create</param>
		/// <returns></returns>
		public string CombineObjects(IEnumerable<string> sourceKeys, string targetKey)
		{
			ChkArg.IsNotNull(sourceKeys, "sourceKeys must not be null.");
			ChkArg.IsNotNullOrEmpty(targetKey, "targetKey must be defined.");
			ChkArg.IsTrue(sourceKeys.Any(), "There must be at least one source key.");

			string targetPath = DetermineUNCPath(targetKey);
			// This holds the raw 16-byte MD5 of each part, in source order. The order changes the
			// final ETag, so sourceKeys must be given in the order the parts are joined.
			var eTagMd5s = new List<byte>();
 
			int partsCount = 0;
			// FileMode.Create truncates any existing target before the first source is checked. If
			// a source is missing or fails partway, the target keeps only the parts written so
			// far.
			using (var outFileStream = new FileStream(targetPath, FileMode.Create))
			{
				foreach (string sourceKey in sourceKeys)
				{
					ChkArg.IsNotNullOrEmpty(sourceKey, "sourceKey must be defined.");

					if (!FileExists(sourceKey))
					{
						ApplicationLogger.Log(EventDefinition.UNC_CombineObject_NoSource, null, sourceKey);
						// A missing part stops the whole join. Parts already appended stay in the
						// target.
						throw new UploadKeyOrUploadIdNotFoundException(string.Format("The specified key {0} does not exist.", sourceKey));
					}
					
					try
					{
						var md5 = MD5.Create();
						// Each part is hashed as it is read, so it is read from the share only
						// once.
						using (Stream inFileStream = GetObject(sourceKey))
						using (Stream cryptoStream = new CryptoStream(inFileStream, md5, CryptoStreamMode.Read))
						{
							FileHelpers.CopyStreamToStream(cryptoStream, outFileStream, 65536);
						}

						// The hash is read only after the using block has closed the crypto
						// stream, when the transform has been finalised over the whole part.
						eTagMd5s.AddRange(md5.Hash);
						++partsCount;
					}
					catch (Exception ex)
					{
						ApplicationLogger.Log(EventDefinition.UNC_CombineObject_Exception, ex, sourceKey, targetPath);
						throw;
					}
				}
			}

			// Return an aggregate ETag of all ETags.  Adhere to the S3 spec where the computed aggregate hash is defined as H(E1,E2,E3...)
			// where E1 = H1, E2 = H2 ... where H(x) is the computed md5 hash for part x in the sourceKeys.
			// Additionally, the S3 spec postpends "-N" where N is the number of ETag parts in the aggregate hash AND
			// this is required to be escaped in quotes.
			string combinedMd5 = MD5.Create().ComputeHash(eTagMd5s.ToArray()).Hexify();
			// The ETag is the MD5 of the concatenated raw part hashes, followed by the part count,
			// in quotes. For example, three parts give an MD5 over 48 bytes, returned as "\"<32
			// hex chars>-3\"".
			return $"\"{combinedMd5}-{partsCount}\"";
		}

		/// <inheritdoc />
		public override async Task<string> CombineObjectsAsync(IEnumerable<string> sourceKeys, string targetKey, CancellationToken cancellationToken)
		{
			return await Task.Run(() => CombineObjects(sourceKeys, targetKey), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
 
		/// <inheritdoc />
		public override async Task<(bool success, IEnumerable<string> failedKeys)> DeleteObjectsAsync(IEnumerable<string> objectKeys, CancellationToken cancellationToken)
		{
			// All deletes start at once. Any exception, including cancellation, marks only that
			// key as failed, and the other deletes carry on.
			var errors = (await Task.WhenAll(objectKeys.Select(async o => {
				bool error = false;
				try
				{
					await DeleteObjectAsync(o, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				}
				catch
				{
					error = true;
				}
				return (error, o);
			})).ConfigureAwait(continueOnCapturedContext: false)).Where(o => o.error).Select(o => o.o);
 
			// Success means no key failed. Keys whose files did not exist are not counted as
			// errors, because DeleteObject returns false rather than throwing for them.
			return (!errors.Any(), errors);
		}
 
		/// <summary>
		/// Determines the UNC path of a specific object key
		/// </summary>
		private string DetermineUNCPath(string keyPath)
		{
			// The key is conditioned first and then combined under the current root, so the result
			// depends on ContentStoreType.
			keyPath = FileLocations.ConditionUrlStem(keyPath);
			return Win32.SecurePathCombine(ContentStoreRoot, keyPath);
		}
 
		/// <summary>
		/// Determines the key path of a specific object UNC path
		/// </summary>
		private string DetermineKeyPath(string uncPath)
		{
			// This reverses DetermineUNCPath. The root is stripped and the remainder is turned
			// back into key form.
			string keyPath = Win32.StripPathPrepend(ContentStoreRoot, uncPath);
			return FileLocations.ConditionUrlStemUnescape(keyPath);
		}

		/// <inheritdoc />
		protected override void CleanupDisposableObjects()
		{
			// NOP
		}

		/// <inheritdoc />
		protected override void CleanupUnmanagedResources()
		{
			// NOP
		}

		/// <inheritdoc />
		public override Task TagObjectAsync(string objectKey, IEnumerable<(string Key, string Value)> tags, CancellationToken cancellationToken)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Create ObjectInfo instance from a native UNC directory information object.
		/// </summary>
		/// <param name="objectKey">The key of the object that is used to create the UNC path.</param>
		/// <param name="nativeInfo">The native directory info object from which the ObjectInfo's properties are taken.</param>
		/// <returns>The newly minted ObjectInfo instance with figures from nativeInfo.</returns>
		public ObjectInfo CreateObjectInfo(string objectKey, NativeFileSystemInfo nativeInfo)
		{
			ChkArg.IsNotNull(nativeInfo, "nativeInfo");

			// Entries built here are always files.
			return new ObjectInfo(objectKey, false, nativeInfo.Win32NativeData.FileSize, nativeInfo.Win32NativeData.ftLastWriteTime.DateTimeUtc);
		}
	}
}
