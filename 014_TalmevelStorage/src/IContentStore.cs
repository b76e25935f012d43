using System.Collections.Generic;
using System.IO;

namespace Talmevel.Storage
{
    /// <summary>
    /// A content store is defined as a simple object store with keys and byte streams.
    /// All keys must be relative and use '/' as the path separator. No sub-paths should
    /// start with a path separator and no path may have a leading or trailing path separator.
    /// </summary>
    public interface IContentStore : System.IDisposable
    {
        /// <summary>
        /// The type of UNC content store this is.  This will change the UNC
        /// path used to store the content.
        /// </summary>
        ContentStoreType ContentStoreType { get; set; }

        /// <summary>
        /// The root path of the store.
        /// </summary>
        string ContentStoreRoot { get; }

        /// <summary>
        /// Whether or not the store is located remotely.
        /// </summary>
        bool IsRemote { get; }

        /// <summary>
        /// Determines if the paths used with the content store preserve the case of the keys.
        /// </summary>
        bool PreserveCase { get; set; }

        /// <summary>
        /// Get an object from the content store that represents the specified relative key.
        /// </summary>
        /// <param name="objectKey">A key relative to the <code>ContentStoreRoot</code> path. This key can be a file or a directory.</param>
        /// <returns>A <code>Stream</code> that can read data from the content store. May be null if
        /// the content store does not support getting a stream.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty or we are attempting to enumerate a directory</exception>        
        System.IO.Stream GetObject(string objectKey);

        /// <summary>
        /// Get an object from the content store that represents the specified relative key. Don't retry the get if the first time fails.
        /// </summary>
        /// <param name="objectKey">A key relative to the <code>ContentStoreRoot</code> path. This key can be a file or a directory.</param>
        /// <returns>A <code>Stream</code> that can read data from the content store. May be null if
        /// the content store does not support getting a stream.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty or we are attempting to enumerate a directory</exception>
        Stream GetObjectWithoutRetry(string objectKey);

        /// <summary>
        /// Get an object from the content store and save it to the specified local file path.
        /// </summary>
        /// <param name="objectKey">The relative key to use to locate the object that should be retrieved. This key can be a file or a directory. </param>
        /// <param name="localPath">The local path, relative to this machine, where the object should be retrieved.</param>
        /// <exception cref="System.ArgumentException">objectKey or localPath are null or empty or we are attempting to enumerate a directory</exception>        
        void GetObject(string objectKey, string localPath);

        /// <summary>
        /// Get an object from the content store and save it to the specified local file path.  Do not retry the get if the first attempt fails.
        /// </summary>
        /// <param name="objectKey">The relative key to use to locate the object that should be retrieved. This key can be a file or a directory. </param>
        /// <param name="localPath">The local path, relative to this machine, where the object should be retrieved.</param>
        /// <exception cref="System.ArgumentException">objectKey or localPath are null or empty or we are attempting to enumerate a directory</exception>
        void GetObjectWithoutRetry(string objectKey, string localPath);

        /// <summary>
        /// Reports how many attempts failed and how much time they took. Stores without retries,
        /// such as UNCContentStore, always report zero for both and let failures throw.
        /// </summary>
        void GetObject(string objectKey, string localPath, out int failureCount, out int timeFailedAttempts);

        /// <summary>
        /// Put an object in the content store from the specified local path using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="localPath">A valid local path that should be used to retrieve the object's bytes.</param>
        /// <exception cref="System.ArgumentException">objectKey or localPath are null or empty or we are attempting to place an object in a directory</exception>        
        void PutObject(string objectKey, string localPath);

        /// <summary>
        /// Put an object in the content store using the the specified stream using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="data">A valid stream that should be used to retrieve the object's bytes.</param>
        /// <exception cref="System.ArgumentException">objectKey or data is null or empty or we are attempting to place an object in a directory</exception>        
        void PutObject(string objectKey, Stream data);

        /// <summary>
        /// Put an object in the content store using the the specified stream using the specified key and properties.
        /// Specify null for properties to use the default properties.
        /// </summary>
        /// <param name="objectKey">The key that should be used to locate the object in the content store.</param>
        /// <param name="data">A valid stream that should be used to retrieve the object's bytes.</param>
        /// <param name="cacheMaxAge">The max age that should be care cached</param>
        /// <param name="flush">boolean value to specify whether to flush the data to target stream</param>
        /// <exception cref="System.ArgumentException">objectKey or data is null or empty or we are attempting to place an object in a directory</exception>        
        void PutObject(string objectKey, Stream data, System.TimeSpan? cacheMaxAge, bool flush);

        /// <summary>
        /// Queries the content store for the existence of the specified key
        /// </summary>
        /// <param name="objectKey">The key to query the content store for.</param>
        /// <returns>True, if the specified key exists.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        bool Exists(string objectKey);

        /// <summary>
        /// Get the metadata about the object at the specified key as an ObjectInfo object.
        /// </summary>
        /// <param name="objectKey">The key to retrieve metadata about.</param>
        /// <returns>An <code>ObjectInfo</code> object representing the key.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        ObjectInfo GetObjectInfo(string objectKey);

        /// <summary>
        /// Enumerates the contents of the specified folder key in the remote content store.
        /// </summary>
        /// <param name="subfolderKey">The key to enumerate contents of.</param>
        /// <param name="recursive">If true, will recursively enumerate subfolders.</param>
        /// <returns>An enumerated list of <code>ObjectInfo</code> objects where <code>IsDirectory == true</code>.</returns>        
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        IEnumerable<ObjectInfo> EnumerateSubFolder(string subfolderKey, bool recursive);

        /// <summary>
        /// Enumerates the contents of the specified folder key in the remote content store, ignoring the requested folders.
        /// </summary>
        /// <param name="subFolderKey">The key to enumerate contents of.</param>
        /// <param name="recursive">If true, will recursively enumerate subfolders.</param>
        /// <param name="ignorableFolders">List of folder's that should be ignored when enumerating the subfolders. 
        /// If a folder is specified as Ignorable then it's subfolders and files will also be ignored.</param>
        /// <returns>An enumerated list of <code>ObjectInfo</code> objects where <code>IsDirectory == true</code>.</returns>        
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        IEnumerable<ObjectInfo> EnumerateSubFolder(string subFolderKey, bool recursive, IEnumerable<string> ignorableFolders);

        /// <summary>
        /// Instructs the content store to create a copy of an object located at the specified source key to the target key.
        /// </summary>
        /// <param name="sourceKey">The key that represents the object to copy.</param>
        /// <param name="targetKey">The key that should be the target of the new copy.</param>
        /// <returns>True, if the copy succeeded, or false if the source did not exist or the copy failed in some manner.</returns>
        /// <exception cref="System.ArgumentException">sourceKey OR targetKey is null or empty</exception>    
        bool CopyObject(string sourceKey, string targetKey);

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
        /// <exception cref="System.ArgumentException">sourceKey OR targetKey is null or empty</exception>    
         bool CopyObjectToOtherContentStore(string sourceKey, string targetKey, IContentStore targetStore);

        /// <summary>
        /// Instructs the content store to delete the object at the specified objectKey.
        /// </summary>
        /// <param name="objectKey">The key that represents the object to delete.</param>
        /// <returns>True, if the delete operation succeeded, or false if the source did not exist or the 
        /// delete operation failed in some manner.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        bool DeleteObject(string objectKey);

        /// <summary>
        /// Instructs the content store to delete the object at the specified objectKey.
        /// </summary>
        /// <param name="objectKey">The key that represents the object to delete.</param>
        /// <param name="deleteAllFileVersions">True, to delete all versions of the object that is stored.</param>
        /// <returns>True, if the delete operation succeeded, or false if the source did not exist or the 
        /// delete operation failed in some manner.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
         bool DeleteObject(string objectKey, bool deleteAllFileVersions);
       
        /// <summary>
        /// Instructs the content store to move an object located at the specified source key to the target key.
        /// </summary>
        /// <param name="sourceKey">The key that represents the object to move.</param>
        /// <param name="targetKey">The key that should be the target of the new move.</param>
        /// <returns>True, if the move succeeded, or false if the source did not exist or the move failed in some manner.</returns>
        /// <exception cref="System.ArgumentException">sourceKey OR targetKey is null or empty</exception>    
         bool MoveObject(string sourceKey, string targetKey);

        /// <summary>
        /// Instructs the content store to copy contents of the folder located at the specified key to the target key.
        /// </summary>
        /// <param name="sourceFolder">The key that represents the folder to copy.</param>
        /// <param name="targetFolder">The key that should be the target of the contents of the new copy.</param>
        /// <returns>The number of objects copied.</returns>
        /// <exception cref="System.ArgumentException">sourceFolder OR targetFolder is null or empty</exception>    
        long CopyFolder(string sourceFolder, string targetFolder);

        /// <summary>
        /// Instructs the content store to delete contents of the folder located at the specified key.
        /// </summary>
        /// <param name="folderKey">The folder at the specified key to delete.</param>
        /// <returns>The number of objects deleted.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>    
        long DeleteFolder(string folderKey);

        /// <summary>
        /// Instructs the content store to delete contents of the folder located at the specified key.
        /// </summary>
        /// <param name="folderKey">The folder at the specified key to delete.</param>
        /// <param name="deleteAllFileVersions">True, to delete all version of the object stored.</param>
        /// <returns>The number of objects deleted.</returns>
        /// <exception cref="System.ArgumentException">objectKey is null or empty</exception>            
        long DeleteFolder(string folderKey, bool deleteAllFileVersions);

        /// <summary>
        /// Instructs the content store to move objects in folder located at the specified source key to the target key.
        /// </summary>
        /// <param name="sourceFolder">The folder at the specified key to move.</param>
        /// <param name="targetFolder">The key that should be the target of the new move.</param>
        /// <returns>The number of objects moved.</returns>
        /// <exception cref="System.ArgumentException">sourceFolder OR targetFolder is null or empty</exception>    
        long MoveFolder(string sourceFolder, string targetFolder);

        /// <summary>
        /// Instructs the content store to combine objects at the specified sourceKeys into one object at targetKey.
        /// </summary>
        /// <param name="sourceKeys">The keys of the objects to combine.  Each object must exist.</param>
        /// <param name="targetKey">The key that the combined object should be put in.  The object will be generated of all content.</param>
        /// <returns>A value that can be used in a standard HTML ETag.</returns>
        string CombineObjects(IEnumerable<string> sourceKeys, string targetKey);
    }
}
