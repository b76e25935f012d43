namespace Talmevel.Storage.ContentStore.Common
{
    public enum PreferredContentStoreType
    {
        UncContentStore,
        S3ContentStore,
        /// <summary>
        /// Marked obsolete as an error, so any use fails to compile while FileSystemContentStore
        /// keeps value 3.
        /// </summary>
        [System.Obsolete("Use S3ContentStore instead", true)]
        S3AwsExeContentStore,
        FileSystemContentStore,

        /// <summary>
        /// The names the content store factories and the task client use for the same stores.
        /// </summary>
        UNC = UncContentStore,
        S3 = S3ContentStore,
        Path = FileSystemContentStore,
        LocalFileSystem = FileSystemContentStore
    }
}
