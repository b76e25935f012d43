namespace Talmevel.Shared
{
    /// <summary>
    /// Preferred Content Store for current install
    /// </summary>
    public enum PreferredContentStoreType
    {
        /// <summary>
        /// Unc (Windows File Sharing) Content Store
        /// </summary>
        UncContentStore = 0,

        /// <summary>
        /// AWS S3 WFC Content Store
        /// </summary>
        S3ContentStore = 1,

        /// <summary>
        /// AWS S3 WFC Content Store using External executable (used internally for troubleshooting)
        /// </summary>
        S3AwsExeContentStore = 2,
    }
}
