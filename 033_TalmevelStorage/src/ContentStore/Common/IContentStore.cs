using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Talmevel.Storage.ContentStore.Common
{
    /// <summary>
    /// Must be same as Talmevel.Shared.ServerShareManager.ServerShareType
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Shared")]
    public enum ContentStoreType
    {
        /// <summary>
        /// Unknown ContentStoreType. Something is wrong.
        /// </summary>
        [EnumMember]
        Uninitialized = 0,

        /// <summary>
        /// Unencrypted web content share (with permanent externally-accessible URL)
        /// </summary>
        [EnumMember]
        Web = 1,

        /// <summary>
        /// Encrypted data content share (for viewin and encoding)
        /// </summary>
        [EnumMember]
        Data = 2,

        /// <summary>
        /// Unencrypted log file share
        /// </summary>
        [EnumMember]
        Logs = 4,

        /// <summary>
        /// Unencrypted downloads share (with perhaps temporary externally-accessible URL, for download purposes)
        /// </summary>
        [EnumMember]
        Downloads = 8,

        /// <summary>
        /// Encrypted archive file share
        /// </summary>
        [EnumMember]
        Archive = 16,

        /// <summary>
        /// The names the S3 and factory code use for the same stores (not part of the data contract).
        /// </summary>
        FileServerMedia = Web,
        Log = Logs,
        Download = Downloads
    }

    /// <summary>
    /// A filesystem-agnostic hierarchical object storage interface.
    /// </summary>
    public interface IContentStore : IDisposable
    {
        /// <summary>
        /// The content store type for this content store.
        /// Initial value when set via mounting is the content store type used to create the store.
        /// This value is preserved during cloning.
        /// </summary>
        ContentStoreType ContentStoreType { get; set; }

        /// <summary>
        /// String version of the cloned ContentStoreRoot from arguments, without using PersistentStoragePath.
        /// This value is preserved during cloning.
        ///
        /// Currently used to log a sample of server usage of a given server share, after file extensions are removed.
        /// One extension is still kept to determine the type of the overlayish file.
        /// Should only be used for logging purposes
        /// </summary>
        String ContentStoreRoot { get; }

        /// <summary>
        /// Set to true to store and respect cases of object keys passed in via web calls. Defaults to false.
        /// This value is preserved during cloning.
        ///
        /// Case is always preserved server-side when data is moved across content stores, or to ColdStorage.
        /// </summary>
        Boolean PreserveCase { get; set; }

        /// <summary>
        /// Retrieve a read stream to an object.
        /// </summary>
        /// <param name="objectKey">relative key of the object</param>
        Stream GetObject(String objectKey);

        /// <summary>
        /// Retrieve a read stream to an object.
        /// This method expects to already be wrapped in a retry block and will not retry a failed call.
        /// That applies for a single file interfact, although the final object read can have other retry loops
        /// </summary>
        /// <param name="objectKey">relative key of the object</param>
        Stream GetObjectWithoutRetry(String objectKey);

        /// <summary>
        /// Retrieve an object from the storage medium, and save it to the local filesystem.
        /// Use this method, primarily, to retrieve files from a network location to a local file,
        /// since it is the most efficient method, but you will be required to handle your own
        /// tracking of your scratch file locations, etc.
        /// </summary>
        /// <param name="objectKey">relative key of the object</param>
        /// <param name="localPath">fully qualified path for destination of object</param>
        void GetObject(String objectKey, String localPath);

        /// <summary>
        /// Retrieve an object from the storage medium, and save it to the local filesystem and immediately skip retries.
        /// This method expects to already be wrapped in a retry block and will not retry a failed call.
        /// Use this method, primarily, to retrieve files from a network location to a local file,
        /// since it is the most efficient method, but you will be required to handle your own
        /// tracking of your scratch file locations, etc.
        /// </summary>
        /// <param name="objectKey">relative key of the object</param>
        /// <param name="localPath">fully qualified path for destination of object</param>
        void GetObjectWithoutRetry(String objectKey, String localPath);

        /// <summary>
        /// Get an object over the network and write it to a local file,
        /// reporting the failed attempts made along the way.
        /// </summary>
        /// <param name="objectKey">relative key of the object</param>
        /// <param name="localPath">fully qualified path for destination of object</param>
        /// <param name="failureCount">number of failed attempts</param>
        /// <param name="timeFailedAttempts">time spent on failed attempts</param>
        void GetObject(String objectKey, String localPath, out int failureCount, out int timeFailedAttempts);

        /// <summary>
        /// Put a local file as an object in the store.
        /// </summary>
        /// <param name="objectKey">relative key of the object to create</param>
        /// <param name="localPath">fully qualified path to local file to upload</param>
        void PutObject(String objectKey, String localPath);

        /// <summary>
        /// Write a stream to a new object in the store.
        /// </summary>
        /// <param name="objectKey">relative key of the object to create</param>
        /// <param name="data">readable stream to write into the new object</param>
        void PutObject(String objectKey, Stream data);

        /// <summary>
        /// Write a stream to a new object in the store, with cache behavior options to set
        /// headers appropriately.
        /// Cached locations will be updated appropriately.
        /// </summary>
        /// <param name="objectKey">relative key of the object to create</param>
        /// <param name="data">readable stream to write into the new object</param>
        /// <param name="cacheMaxAge">if non-null, sets the object to be cacheable by external systems for this TimeSpan.  If null, sets objects not to be cached.</param>
        /// <param name="flush">False if we want to cache object on local disk</param>
        void PutObject(String objectKey, Stream data, TimeSpan? cacheMaxAge, Boolean flush);

        /// <summary>
        /// Write a stream to a new object in the store, with cache behavior options to set
        /// headers appropriately.
        /// Cached locations will be updated appropriately.
        /// </summary>
        /// <param name="objectKey">relative key of the object to create</param>
        /// <param name="data">readable stream to write into the new object</param>
        /// <param name="cacheMaxAge">if non-null, sets the object to be cacheable by external systems for this TimeSpan.  If null, sets objects not to be cached.</param>
        /// <param name="flush">False if we want to cache object on local disk</param>
        /// <param name="warningDuration">Duration after which to warn that the transfer is taking too long to speed from a test.</param>
        /// <param name="requestTimeout">Maximum allowed time for a connection attempt before reporting an error.</param>
        /// <param name="retryInterval">Interval to wait between attempts at sending data.</param>
        void PutObject(String objectKey, Stream data, TimeSpan? cacheMaxAge, Boolean flush, TimeSpan? warningDuration, TimeSpan? requestTimeout, TimeSpan? retryInterval);

        /// <summary>
        /// Determine whether a folder corresponding with a key exists.
        /// </summary>
        /// <param name="folderKey">folder to test for existence</param>
        Boolean FolderExists(String folderKey);

        /// <summary>
        /// Determine whether a file corresponding with a key exists.
        /// </summary>
        /// <param name="fileKey">file to test for existence</param>
        Boolean FileExists(String fileKey);

        /// <summary>
        /// Get info on specific object.
        /// </summary>
        /// <param name="objectKey">relative key of the object to form a Uri from</param>
        ObjectInfo GetObjectInfo(String objectKey);

        /// <summary>
        /// Enumerate an object container.
        /// </summary>
        /// <param name="subFolderKey">relative folder containing the item(s) of interest</param>
        /// <param name="recursive">include everything under the check folder</param>
        /// <param name="includeFolderObjects">include folder/directory info objects and not just files</param>
        IEnumerable<ObjectInfo> EnumerateSubFolder(String subFolderKey,
            Boolean recursive, Boolean includeFolderObjects);

        /// <summary>
        /// Enumerate an object container.
        /// </summary>
        /// <param name="subFolderKey">relative folder containing the item(s) of interest</param>
        /// <param name="recursive">include everything under the check folder</param>
        /// <param name="includeFolderObjects">include folder/directory info objects and not just files</param>
        /// <param name="ignorableFolderObjectKeys">ignorable folders for recursive enumerations</param>
        IEnumerable<ObjectInfo> EnumerateSubFolder(String subFolderKey,
            Boolean recursive, Boolean includeFolderObjects,
            IEnumerable<String> ignorableFolderObjectKeys);

        /// <summary>
        /// Copy object from one location to another exclusively within this content store. This copy
        /// operation is not guaranteed to be transactional, since distributed filesystems cannot guarantee
        /// this, so the user should not assume that the new object is instantiated until this method returns
        /// with a status of "true".
        /// Use this method to descend quickly within storage without using network resources.
        /// In most cases this method will be instantaneous or nearly-instantaneous.
        /// </summary>
        /// <param name="sourceKey">relative folder of the object to copy</param>
        /// <param name="targetKey">relative folder of the destination of the object</param>
        Boolean CopyObject(String sourceKey, String targetKey);

        /// <summary>
        /// Copy object from one location to another, among different content stores. This copy
        /// operation is not guaranteed to be transactional, since distributed filesystems cannot guarantee
        /// this, so the user should not assume that the new object is instantiated until this method returns
        /// with a status of "true".
        /// If the implementing class has parallels located on local disk, this method will
        /// attempt to copy directly from the file system for performance.
        /// </summary>
        /// <param name="sourceKey">relative folder of the object to copy</param>
        /// <param name="targetKey">relative folder of the destination of the object</param>
        /// <param name="targetStore">alternate target's content store</param>
        Boolean CopyObjectToOtherContentStore(String sourceKey, String targetKey, IContentStore targetStore);

        /// <summary>
        /// Delete the item in the store with the given key. This method recursively deletes
        /// any retained local versions of the object.
        /// </summary>
        /// <param name="objectKey">relative folder of the object to delete</param>
        Boolean DeleteObject(String objectKey);

        /// <summary>
        /// Delete the item in the store with the given key, and optionally, also remove any retained local versions of the object.
        /// If deleteAllFileVersions is true and there is versioning information in file systems overlayed on a file in some cache, it will be deleted.
        /// In consumer tests which evaluate whether file systems have been erased appropriately, note that the base file will not have been made
        /// visible to the file system, so the entirety of the file is deleted.
        ///
        /// The flag must be false when publish overwrite is called, even for consumer. If the flag is not used, the overlay files will not
        /// be updated to the file system for users, even though there are new versions in the primary container.
        /// </summary>
        /// <param name="objectKey">relative folder of the object to delete</param>
        /// <param name="deleteAllFileVersions">If true, delete all file versions and the unversioned file. If false, delete the current version, which may make the unversioned file visible at an upper cache level.</param>
        Boolean DeleteObject(String objectKey, Boolean deleteAllFileVersions);

        /// <summary>
        /// Moves object from one store to another.
        /// This is more optimal than copying and deleting.
        /// Checks locally to see if there are locally stored preview files before trying to copy.
        /// </summary>
        /// <param name="sourceKey">key for existing object</param>
        /// <param name="targetKey">link to target</param>
        Boolean MoveObject(String sourceKey, String targetKey);

        /// <summary>
        /// Create a new folder within the content store. This is typicaly an idempotent operation.
        /// </summary>
        /// <param name="folderKey">relative folder to create</param>
        Boolean CreateFolder(String folderKey);

        /// <summary>
        /// Copy a folder object from one location to another, withing the same content store. This copy
        /// operation is not guaranteed to be transactional, since distributed filesystems cannot guarantee
        /// this, so the user should not assume that the contents of the new folder are instantiated until this method returns.
        /// Use this method to descend quickly within storage without using network resources.
        /// In most cases this method will be instantaneous or nearly-instantaneous. Use caution, this will copy
        /// everything within the folder
        /// </summary>
        /// <param name="sourceFolder">relative folder to be recursively copied</param>
        /// <param name="targetFolder">relative destination folder to contain the contents of the old folder</param>
        /// <returns>count of copied object(s)</returns>
        Int64 CopyFolder(String sourceFolder, String targetFolder);

        /// <summary>
        /// Recursively delete the folder contents of the given content store. This method recursively deletes filesystem-local
        /// caches of the content. If the content is removed while a video is being served and consumed by any viewers, if downloads
        /// are requested, or if other processes are using the content, the file download will fail. It is recommended checking all
        /// potential access to the content before removing the full directory contents.
        /// </summary>
        /// <param name="folderKey">relative folder to delete</param>
        /// <returns>count of deleted object(s)</returns>
        Int64 DeleteFolder(String folderKey);

        /// <summary>
        /// Recursively delete the folder contents of the given content store. If deleteAllFileVersions is true and there is versioning information
        /// in file systems overlayed on files in some caches, it will be deleted, although the base versions will be left.
        /// In the case of consumer tests which evaluate whether file systems have been erased appropriately, note that the base file will not
        /// be made visible to the file system on new encodings, so the overlayed base file will be deleted everywhere if version information
        /// is not also deleted.
        /// </summary>
        /// <param name="folderKey">relative folder to delete</param>
        /// <param name="deleteAllFileVersions">If true, delete all file versions and the unversioned file. If false, delete the current version, which may make the unversioned file visible at an upper cache level.</param>
        /// <returns>count of deleted object(s)</returns>
        Int64 DeleteFolder(String folderKey, Boolean deleteAllFileVersions);

        /// <summary>
        /// Recursively move the folder contents of one content store to another.
        /// </summary>
        /// <param name="sourceFolder">relative source folder to descend</param>
        /// <param name="targetFolder">relatively destination folder to build</param>
        /// <returns>count of deleted object(s)</returns>
        Int64 MoveFolder(String sourceFolder, String targetFolder);

        /// <summary>
        /// Combine a list of files. Final file must exist before this combine will function. The final file will be at the end of the resulting file list
        /// </summary>
        /// <param name="sourceKeys">The list of keys to combine together</param>
        /// <param name="targetKey">The ultimate name of the new combined file</param>
        String CombineObjects(IEnumerable<String> sourceKeys, String targetKey);
    }
}
