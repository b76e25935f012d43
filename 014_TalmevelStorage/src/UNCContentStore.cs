using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using static Talmevel.Shared.Win32;
using static Talmevel.Shared.Win32.API;
using Talmevel.LoggerLib;

namespace Talmevel.Storage
{
    /// <summary>
    /// Implements a content storage facility that uses local or network file access (no retries though)
    /// </summary>
    public class UNCContentStore : SafeDisposable, IContentStore
    {
        private ContentStoreType _contentStoreType;
        private Shared.ContentStoreArguments contentStoreArguments;

        /// <summary>
        /// Base UNC path for this content store instance
        /// </summary>
        public string ContentStoreRoot
        {
            // The root is resolved on every access, so a change to ContentStoreType or to the
            // argument roots takes effect on the next path built. Null arguments or an empty root
            // are rejected by the ChkExpect check instead of yielding a relative path.
            get
            {
                string s = null;
                if (this.contentStoreArguments != null)
                {
                    switch (this._contentStoreType)
                    {
                        case ContentStoreType.Web:
                            s = this.contentStoreArguments.WebContentStoreRoot;
                            break;
                        case ContentStoreType.Data:
                            s = this.contentStoreArguments.DataContentStoreRoot;
                            break;
                        case ContentStoreType.Logs:
                            s = this.contentStoreArguments.LogStoreRoot;
                            break;
                        case ContentStoreType.Downloads:
                            s = this.contentStoreArguments.DownloadContentStoreRoot;
                            break;
                        case ContentStoreType.Archive:
                            s = this.contentStoreArguments.ArchiveContentStoreRoot;
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                ChkExpect.IsNotNullOrEmpty(s, "Expected content store root to be non-null. ContentStoreType:{0}", new object[] { this._contentStoreType });
                return s;
            }
        }

        /// <summary>
        /// Constructs a <see cref="UNCContentStore" /> using the specified <see cref="Talmevel.Shared.ContentStoreArguments" />. 
        /// </summary>
        /// <param name="contentStoreArguments"><see cref="Talmevel.Shared.ContentStoreArguments" /> to configure this <see cref="UNCContentStore" />.</param>
        public UNCContentStore(Shared.ContentStoreArguments contentStoreArguments)
        {
            // The arguments are stored without checks. A null value only surfaces when the first
            // path is built through ContentStoreRoot.
            this.contentStoreArguments = contentStoreArguments;
        }

        /// <summary>
        /// The type of UNC content store this is.  This will change the UNC
        /// path used to store the content.
        /// </summary>
        public ContentStoreType ContentStoreType
        {
            get
            {
                return _contentStoreType;
            }
            set
            {
                _contentStoreType = value;
                // Only the five types handled by ContentStoreRoot are accepted. A new type needs a
                // case both here and in ContentStoreRoot.
                switch (value)
                {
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

        /// <summary> 
        /// Whether or not the store is located remotely.
        /// </summary>
        public bool IsRemote
        {
            get
            {
                // An empty key is passed so the check applies to the store root rather than to any
                // object.
                return Win32.IsPathRemote(DetermineUNCPath(""));
            }
        }
        
        /// <summary>
        /// Determines if the paths used with the content store preserve the case of the keys.
        /// </summary>
        public bool PreserveCase
        {
            get
            {
                // Keys are always treated case-insensitively here. This matches the
                // OrdinalIgnoreCase path comparisons and the ignore-case enumeration below.
                return false;
            }
            set
            {
                // The setter always throws, so callers cannot switch this store to case-preserving
                // keys.
                throw new NotImplementedException("PreserveCase cannot be changed.");
            }
        }

        /// <summary>
        /// Get an object from the content store that represents the specified relative key.
        /// </summary>
        /// <param name="objectKey">A key relative to the <see cref="ContentStoreRoot" /> path. This key can be a file or a directory.</param>
        /// <returns>A <see cref="Stream" /> that can read data from the content store. May be null if
        /// the content store does not support getting a stream.</returns>
        /// <exception cref="FileNotFoundException">Thrown when the specified file was not found in the content store.</exception>
        /// <exception cref="ArgumentException">objectKey is null or empty or we are attempting to enumerate a directory</exception>        
        public Stream GetObject(string objectKey)
        {
            // This store has no retry layer, so GetObject and GetObjectWithoutRetry behave the
            // same.
            return GetObjectWithoutRetry(objectKey);
        }

        /// <summary>
        /// The key is resolved under ContentStoreRoot. The caller owns the returned stream and must
        /// dispose it to release the file.
        /// </summary>
        public Stream GetObjectWithoutRetry(string objectKey)
        {
            string path = DetermineUNCPath(objectKey);

            // We don't do share write because we run the risk on the next call of getting a timestamp and size that
            // are the same as the original (if they wrote without the timestamp changing).
            return Win32.FileOpen(path, 
                    FileMode.Open, FileAccess.Read, FileShare.Read, EFileAttributes.Archive);
        }

        /// <summary>
        /// Get an object from the content store and save it to the specified local file path.
        /// </summary>
        /// <param name="objectKey">The relative key to use to locate the object that should be retrieved. This key can be a file or a directory. </param>
        /// <param name="localPath">The local path, relative to this machine, where the object should be retrieved.</param>
        /// <exception cref="ArgumentException">objectKey or localPath are null or empty or we are attempting to enumerate a directory</exception>        
        /// <exception cref="FileNotFoundException">Thrown when the specified file was not found in the content store.</exception>
        /// <exception cref="DirectoryNotFoundException">Thrown when the target path could not be found on the local machine.</exception>
        public void GetObject(string objectKey, string localPath)
        {
            GetObjectWithoutRetry(objectKey, localPath);
        }

        public void GetObjectWithoutRetry(string objectKey, string localPath)
        {
            // Hard link rather than copy to preserve timestamps and get a performance boost
            // via hard link reuse optimization
            string source = DetermineUNCPath(objectKey);
            // Opening the object first fails for a missing key before any link is attempted. The
            // handle is opened with FileShare.Read and held during the link, so other opens that
            // ask for write access are refused until the link is done.
            using (GetObject(objectKey))
            {
                Win32.HardLinkPath(source, localPath, HardLinkFailureBehavior.AGGRESSIVE, true);
            }
        }

        public void GetObject(string objectKey, string localPath, out int failureCount, out int timeFailedAttempts)
        {
            // Both counts are always zero because no attempt is retried. A failure propagates as
            // an exception instead of being counted.
            GetObjectWithoutRetry(objectKey, localPath);
            failureCount = 0;
            timeFailedAttempts = 0;
        }

        /// <summary>
        /// Put an object in the content store from the specified local path using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="localPath">A valid local path that should be used to retrieve the object's bytes.</param>
        /// <exception cref="ArgumentException">objectKey or localPath are null or empty or we are attempting to place an object in a directory</exception>        
        /// <exception cref="FileNotFoundException">Thrown when the local file cannot be found on the local machine.</exception>
        /// <exception cref="DirectoryNotFoundException">Thrown when the target path cannot be found in the UNC content store.</exception>
        public void PutObject(string objectKey, string localPath)
        {
            Win32.CopyPath(localPath, DetermineUNCPath(objectKey), true);
        }

        /// <summary>
        /// Put an object in the content store using the the specified stream using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="data">A valid stream that should be used to retrieve the object's bytes.</param>
        /// <exception cref="ArgumentException">objectKey or data is null or empty or we are attempting to place an object in a directory</exception>        
        /// <exception cref="UnauthorizedAccessException">Thrown when there is insufficient access to put the object.</exception>
        public void PutObject(string objectKey, Stream data)
        {
            PutObject(objectKey, data, null, false);
        }

        /// <summary>
        /// Put an object in the content store using the the specified stream using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="data">A valid stream that should be used to retrieve the object's bytes.</param>
        /// <param name="cacheMaxAge">The max age that should be care cached</param>        
        /// <param name="flush">boolean value to specify whether to flush the data to target stream</param>
        /// <exception cref="ArgumentException">objectKey or data is null or empty or we are attempting to place an object in a directory</exception>        
        /// <exception cref="UnauthorizedAccessException">Thrown when their is insufficient access to put the object.</exception>
        public void PutObject(string objectKey, Stream data, TimeSpan? cacheMaxAge, bool flush)
        {
            // cacheMaxAge has no effect on file storage.
            string path = DetermineUNCPath(objectKey);

            // FileMode.Create truncates an existing file, so a shorter upload leaves no stale
            // tail. FileShare.None keeps other opens out until the write is finished and the
            // handle is closed.
            using (FileStream fileStream = Win32.FileOpen(path, FileMode.Create, FileAccess.Write, FileShare.None, EFileAttributes.Archive)) {
                FileHelpers.CopyStreamToStream(data, fileStream, 64 * 1024); //64k buffer
                // Disposing the FileStream writes buffered bytes anyway, so flush only makes that
                // write happen earlier.
                if (flush) {
                    fileStream.Flush();
                }
            }
        }

        /// <summary>
        /// Queries the content store for the existence of the specified key
        /// </summary>
        /// <param name="objectKey">The key to query the content store for.</param>
        /// <returns>True, if the specified key exists.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>        
        public bool Exists(string objectKey)
        {
            string path = DetermineUNCPath(objectKey);
            // Directories count as existing, so this is true for folder keys too. CopyObject,
            // DeleteObject and MoveObject check FileExists instead and act on files only.
            return Win32.FileExists(path) || Win32.DirectoryExists(path);
        }

        /// <summary>
        /// Get the metadata about the object at the specified key as an ObjectInfo object.
        /// </summary>
        /// <param name="objectKey">The key to retrieve metadata about.</param>
        /// <returns>An <see cref="ObjectInfo" /> object representing the key.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public ObjectInfo GetObjectInfo(string objectKey)
        {
            ObjectInfo result = null;

            // A missing key returns null rather than throwing.
            if (Exists(objectKey))
            {
                // Single() throws InvalidOperationException when the lookup yields zero entries or
                // more than one.
                NativeFileSystemInfo info = Win32.GetFileSystemEntries(DetermineUNCPath(objectKey), "*",  SearchOption.TopDirectoryOnly, 
                   StringComparison.InvariantCultureIgnoreCase, FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary, FileAttributes.Directory).Single();

                result = new StorageInfo(objectKey, info);
            }

            return result;
        }

        /// <summary>
        /// Enumerates the contents of the specified folder key in the remote content store.
        /// </summary>
        /// <param name="subfolderKey">The key to enumerate contents of.</param>
        /// <param name="recursive">If true, will recursively enumerate subfolders.</param>
        /// <returns>An enumerated list of <see cref="ObjectInfo" /> objects where <see cref="ObjectInfo.IsDirectory" /> is True.</returns>        
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public IEnumerable<ObjectInfo> EnumerateSubFolder(string subfolderKey, bool recursive)
        {
            // Select is deferred, so keys are built only when the caller enumerates, using the
            // ContentStoreRoot in effect at that time.
            return Win32.GetFileSystemEntries(DetermineUNCPath(subfolderKey), "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly,
                StringComparison.InvariantCultureIgnoreCase, FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary, FileAttributes.Directory).Select<NativeFileSystemInfo, ObjectInfo>(delegate(NativeFileSystemInfo entry)
                {
                    // DetermineKeyPath maps the full path back to a store-relative key, the
                    // inverse of DetermineUNCPath.
                    return new StorageInfo(this.DetermineKeyPath(entry.Path), entry);
                });
        }

        /// <summary>
        /// Enumerates the contents of the specified folder key in the remote content store, ignoring the requested folders.
        /// </summary>
        /// <param name="subFolderKey">The key to enumerate contents of.</param>
        /// <param name="recursive">If true, will recursively enumerate subfolders.</param>
        /// <param name="ignorableFolders">List of folders that should be ignored when enumerating the subFolders.If a folder is specified as ignorable then it's subfolders and files will also be ignored.</param>
        /// <returns>An enumerated list of <see cref="ObjectInfo" /> objects where <see cref="ObjectInfo.IsDirectory" /> is True.</returns>        
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public IEnumerable<ObjectInfo> EnumerateSubFolder(string subFolderKey, bool recursive,IEnumerable<string> ignorableFolders)
        {
            // Unlike the two-argument overload, this one builds the full list before returning.
            List<ObjectInfo> objectList = new List<ObjectInfo>();
            string folderPath = DetermineUNCPath(subFolderKey);
            if (ignorableFolders != null)
            {
                // Ignorable folders are relative to the enumerated folder. For example, "cache"
                // under "\\srv\web\site" becomes "\\srv\web\site\cache". A rooted entry is kept
                // as-is by Path.Combine.
                ignorableFolders = ignorableFolders.Select<string, string>(fold => Path.Combine(folderPath, fold));
            }
            foreach (NativeFileSystemInfo entry in Win32.GetFileSystemEntries(folderPath, "*", 
                                                    recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly,
                                                    StringComparison.InvariantCultureIgnoreCase, 
                                                    FileAttributes.Archive	| FileAttributes.Normal | FileAttributes.Temporary,
                                                    FileAttributes.Directory) ) 
            {
                // Ignored folders are filtered only in recursive mode. A top-level listing still
                // returns them.
                if (recursive && entry.Path.IsInFoldersIgnoreCase(ignorableFolders))
                {
                    continue;
                }

                objectList.Add(new StorageInfo(this.DetermineKeyPath(entry.Path), entry));
            }
            return objectList;
        }


        /// <summary>
        /// Instructs the content store to create a copy of an object located at the specified source key to the target key.
        /// </summary>
        /// <param name="sourceKey">The key that represents the object to copy.</param>
        /// <param name="targetKey">The key that should be the target of the new copy.</param>
        /// <returns>True, if the copy succeeded, or false if the source did not exist or the copy failed in some manner.</returns>
        /// <exception cref="ArgumentException">sourceKey OR targetKey is null or empty</exception>    
        public bool CopyObject(string sourceKey, string targetKey)
        {
            bool success = false;
            string source = DetermineUNCPath(sourceKey);
            string target = DetermineUNCPath(targetKey);

            // Only files are copied. A directory key returns false.
            if (!Win32.FileExists(source))
            {
                success = false;
            }
            else
            {
                // A source and target that differ only in case are the same file here. The copy is
                // skipped so a file is never copied onto itself, and the result is still true.
                if (!String.Equals(source, target, StringComparison.OrdinalIgnoreCase))
                {
                    Win32.CopyPath(source, target, true);
                }
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Instructs the content store to create a copy of an object located at the specified source in this content store 
        /// to the target key of the target content store.  In the event that the content store is a remote store
        /// and the target store is also remote and not an implementation of this interface-specific to
        /// that remote store, the content store should attempt to take as much advantage of the remote 
        /// storage as possible.  (For example, using S3 copy-to-S3 rather than pulling down to the local 
        /// store and pushing to S3 again).
        /// </summary>
        /// <param name="sourceKey">The key that represents the object in this store to copy.</param>
        /// <param name="targetKey">The key that should be the target of the new copy in the targetStore.</param>
        /// <param name="targetStore">The destination content store for the copy operation.</param>
        /// <returns>True, if the copy succeeded, or false if the source did not exist or the copy failed in some manner.</returns>
        /// <exception cref="ArgumentException">sourceKey OR targetKey is null or empty</exception>    
        public bool CopyObjectToOtherContentStore(string sourceKey, string targetKey, IContentStore targetStore)
        {
            bool success = false;

            // Staging through a local file works with any IContentStore target, at the cost of a
            // full local copy. Any failure propagates as an exception, so this path only ever
            // yields true.
            using (ScratchSpace space = new ScratchSpace())
            {
                // The temp path is built from the source key, so the key's folder structure is
                // reproduced under the scratch space.
                string tempPath = space.GetFullPath(sourceKey);
                this.GetObject(sourceKey, tempPath);
                targetStore.PutObject(targetKey, tempPath);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Instructs the content store to delete the object at the specified objectKey.
        /// </summary>
        /// <param name="objectKey">The key that represents the object to delete.</param>
        /// <returns>True, if the delete operation succeeded, or false if the source did not exist or the 
        /// delete operation failed in some manner.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public bool DeleteObject(string objectKey)
        {
            bool success = false;

            string sourcePath = DetermineUNCPath(objectKey);

            // Only files are deleted here. A directory key returns false, and DeleteFolder handles
            // folders.
            if (!Win32.FileExists(sourcePath))
            {
                success = false;
            }
            else
            {
                Win32.DeletePath(sourcePath);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Instructs the content store to delete the object at the specified objectKey.
        /// </summary>
        /// <param name="objectKey">The key that represents the object to delete.</param>
        /// <param name="deleteAllFileVersions">True, to delete all versions of the object that is stored.</param>
        /// <returns>True, if the delete operation succeeded, or false if the source did not exist or the 
        /// delete operation failed in some manner.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public bool DeleteObject(string objectKey, bool deleteAllFileVersions)
        {
            // File storage keeps no versions, so the flag has no effect.
            return this.DeleteObject(objectKey);
        }

        /// <summary>
        /// Instructs the content store to move an object located at the specified source key to the target key. Will overwrite the target file and return true if it already exists.
        /// </summary>
        /// <param name="sourceKey">The key that represents the object to move.</param>
        /// <param name="targetKey">The key that should be the target of the new move.</param>
        /// <returns>True, if the move succeeded, or false if the source did not exist or the move failed in some manner.</returns>
        /// <exception cref="ArgumentException">sourceKey OR targetKey is null or empty</exception>    
        public bool MoveObject(string sourceKey, string targetKey)
        {
            bool success = false;
            string source = DetermineUNCPath(sourceKey);
            string target = DetermineUNCPath(targetKey);

            if (Win32.FileExists(source))
            {
                // The same path, ignoring case, counts as a successful move without touching the
                // file. Otherwise an existing target is replaced.
                if (!String.Equals(source, target, StringComparison.OrdinalIgnoreCase))
                {
                    Win32.MovePath(source, target, overwriteTarget: true);
                }
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Instructs the content store to copy contents of the folder located at the specified key to the target key.
        /// </summary>
        /// <param name="sourceFolder">The key that represents the folder to copy.</param>
        /// <param name="targetFolder">The key that should be the target of the contents of the new copy.</param>
        /// <returns>The number of objects copied.</returns>
        /// <exception cref="ArgumentException">sourceFolder OR targetFolder is null or empty</exception>    
        public long CopyFolder(string sourceFolder, string targetFolder)
        {
            string folderSource = DetermineUNCPath(sourceFolder);
            string folderTarget = DetermineUNCPath(targetFolder);
            long result = 0;

            // The recursive listing includes directory entries. CopyObject returns false for them
            // because it checks FileExists, so only files are counted.
            foreach (ObjectInfo obj in this.EnumerateSubFolder(sourceFolder, true))
            {
                // The object's path relative to sourceFolder is appended to targetFolder. For
                // example, sourceFolder "a/b", key "a/b/c/d.mp4" and targetFolder "x" give
                // "x/c/d.mp4".
                string newTarget = Win32.PathCombine(new string[] { targetFolder, FileLocations.StripPathPrepend(sourceFolder, obj.ObjectKey) });
                if (this.CopyObject(obj.ObjectKey, newTarget))
                {
                    result++;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Instructs the content store to delete contents of the folder located at the specified key.
        /// </summary>
        /// <param name="folderKey">The folder at the specified key to delete.</param>
        /// <returns>The number of objects deleted.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>    
        public long DeleteFolder(string folderKey)
        {
            return Win32.DeletePath(DetermineUNCPath(folderKey));
        }

        /// <summary>
        /// Instructs the content store to delete contents of the folder located at the specified key.
        /// </summary>
        /// <param name="folderKey">The folder at the specified key to delete.</param>
        /// <param name="deleteAllFileVersions">True, to delete all version of the object stored.</param>
        /// <returns>The number of objects deleted.</returns>
        /// <exception cref="ArgumentException">objectKey is null or empty</exception>            
        public long DeleteFolder(string folderKey, bool deleteAllFileVersions)
        {
           return this.DeleteFolder(folderKey);
        }

        /// <summary>
        /// Instructs the content store to move objects in folder located at the specified source key to the target key.
        /// </summary>
        /// <param name="sourceFolder">The folder at the specified key to move.</param>
        /// <param name="targetFolder">The key that should be the target of the new move.</param>
        /// <returns>The number of objects moved.</returns>
        /// <exception cref="ArgumentException">sourceFolder OR targetFolder is null or empty</exception>    
        public long MoveFolder(string sourceFolder, string targetFolder)
        {
            long result = 0;
            string source = DetermineUNCPath(sourceFolder);
            string target = DetermineUNCPath(targetFolder);

            // When both folders resolve to the same path, every CopyObject call finds source equal
            // to target and skips the copy. The result is the file count and nothing on disk
            // changes.
            if (String.Equals(source, target, StringComparison.OrdinalIgnoreCase))
            {
                result = this.CopyFolder(sourceFolder, targetFolder);
            }
            else if (Win32.DirectoryExists(source))
            {
                // With no target folder the whole tree moves in one operation. The count must be
                // taken before the move, because afterwards the source no longer exists to
                // enumerate.
                if (!Win32.DirectoryExists(target))
                {
                    result = this.EnumerateSubFolder(sourceFolder, true).LongCount();
                    Win32.MovePath(source, target, overwriteTarget: true);
                }
                else
                {
                    // The target already exists, so the contents are merged into it and then the
                    // source is deleted. An empty source, or one where nothing was copied, is left
                    // in place. The result is DeleteFolder's count rather than the copy count.
                    result = this.CopyFolder(sourceFolder, targetFolder);

                    if (result > 0)
                    {
                        result = this.DeleteFolder(sourceFolder);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Instructs the content store to combine objects at the specified sourceKeys into one object at targetKey.
        /// </summary>
        /// <param name="sourceKeys">The keys of the objects to combine.  Each object must exist.</param>
        /// <param name="targetKey">The key that the combined object should be put in.  The object will be generated of all content.</param>
        /// <returns>A value that can be used in a standard HTML ETag.</returns>
        public string CombineObjects(IEnumerable<string> sourceKeys, string targetKey)
        {
            ChkArg.IsNotNull(sourceKeys, "sourceKeys must not be null.");
            ChkArg.IsNotNullOrEmpty(targetKey, "targetKey must be defined.");
            // All argument checks run before the target is created, so a bad argument leaves no
            // empty target file. sourceKeys is enumerated twice, here and in the loop, so it must
            // be a sequence that can be enumerated again.
            ChkArg.IsTrue(sourceKeys.Any(), "There must be at least one source key.");
            string target = DetermineUNCPath(targetKey);

            List<byte> sourceHashes = new List<byte>();
            int numObjs = 0;

            // FileMode.Create truncates an existing target. It is opened before any source is
            // checked, so a missing or unreadable source partway through leaves a partial target
            // holding the earlier sources' bytes.
            using (FileStream targetStream = new FileStream(target, FileMode.Create))
            {
                foreach (string sourceKey in sourceKeys)
                {
                    ChkArg.IsNotNullOrEmpty(sourceKey, "sourceKey must be defined.");

                    if (!this.Exists(sourceKey))
                    {
                        Logger.Log(EventDefinition.UNC_CombineObject_NoSource, new object[]
                        {
                            sourceKey
                        });

                        throw new ArgumentException(string.Format("The specified key {0} does not exist.", sourceKey));
                    }

                    try
                    {
                        // Create the hash algorithm that's going to compute a hash 
                        // of  the input stream using a CryptoStream 
                        System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create(); 
                        using (Stream sourceStream = this.GetObject(sourceKey))
                        {
                            // Create the new CryptoStream using the multi-transform 
                            using (Stream hashStream = new System.Security.Cryptography.CryptoStream(sourceStream , md5Hash, System.Security.Cryptography.CryptoStreamMode.Read))
                            {
                                FileHelpers.CopyStreamToStream(hashStream, targetStream, 64 * 1024);
                            }
                        }
                        // Read only after the CryptoStream is closed, so the final block has been
                        // hashed. Reading Hash earlier throws.
                        sourceHashes.AddRange(md5Hash.Hash);
                        ++numObjs;
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(EventDefinition.UNC_CombineObject_Exception, ex, new object[]
                        {
                            sourceKey,
                            target
                        });
                        throw;
                    }
                }
            }

           // The tag is the MD5 of the concatenated 16-byte per-source digests. For example, three
           // sources give 48 bytes hashed, and the result is the hex digest followed by "-3".
           string combinedHash = HashHelpers.Hexify(System.Security.Cryptography.MD5.Create().ComputeHash(sourceHashes.ToArray()));
           // The value is wrapped in double quotes so it can be used directly as an ETag header
           // value.
           return string.Format("\"{0}-{1}\"", combinedHash, numObjs);
        }

        /// <summary>
        /// Every operation resolves keys through here. The key is conditioned first and then joined
        /// under the current ContentStoreRoot.
        /// </summary>
        private string DetermineUNCPath(string keyPath)
        {
            keyPath = FileLocations.ConditionUrlStem(keyPath);
            return Win32.SecurePathCombine(new string[] { this.ContentStoreRoot, keyPath });
        }

        /// <summary>
        /// Strips the root and reverses the key conditioning applied by DetermineUNCPath.
        /// </summary>
        private string DetermineKeyPath(string uncPath)
        {
            return FileLocations.ConditionUrlStemUnescape(FileLocations.StripPathPrepend(ContentStoreRoot, uncPath));
        }

        /// <summary>
        /// The store holds no open handles or other owned resources, so there is nothing to
        /// release.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {

        }

        protected override void CleanupUnmanagedResources()
        {

        }

        /// <summary>
        /// Length and LastModified come from the native data captured when the entry was listed.
        /// They do not reflect later changes to the file.
        /// </summary>
        private class StorageInfo : ObjectInfo
        {
            public StorageInfo(string objectKey, NativeFileSystemInfo nativeInfo)
            {
                this.ObjectKey = objectKey;
                this.NativeFileSystemInfo = nativeInfo;
            }
            
            public override long Length
            {
                get { return (NativeFileSystemInfo.Win32NativeData.FileSize); }
            }
            
            public override DateTime LastModified
            {
                // The last write time is returned in UTC.
                get { WIN32_FIND_DATA data = NativeFileSystemInfo.Win32NativeData; return data.ftLastWriteTime.DateTimeUtc; }
            }

            public NativeFileSystemInfo NativeFileSystemInfo { get; set; }
        }
    }
}
