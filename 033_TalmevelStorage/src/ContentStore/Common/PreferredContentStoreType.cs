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
        FileSystemContentStore
    }
}
