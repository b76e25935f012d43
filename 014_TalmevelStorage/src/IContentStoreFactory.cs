using Talmevel.Shared;

namespace Talmevel.Storage
{
    /// <summary>
    /// Encapsulates creation of content stores or formats.
    /// </summary>
    /// <remarks>
    /// Other classes should depend on this interface to create or format content stores
    /// in a storage-implementation independent way.
    /// </remarks>
    public interface IContentStoreFactory
    {
        /// <summary>
        /// Creates a Web content store with the given configuration.
        /// </summary>
        /// <remarks>
        /// This content store should be used for storing user video that readily
        /// available for playback or download.
        /// </remarks>
        /// <param name="contentStoreArguments">The loaded configuration to use for the content store.</param>
        /// <returns>A Web content store instance.</returns>
        IContentStore GetWebContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Creates a Data content store with the given configuration.
        /// </summary>
        /// <remarks>
        /// This content store should be used for storing site configuration or
        /// session content data.
        /// </remarks>
        /// <param name="contentStoreArguments">The loaded configuration to use for the content store.</param>
        /// <returns>A Data content store instance.</returns>
        IContentStore GetDataContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Creates a Logs content store with the given configuration.
        /// </summary>
        /// <remarks>
        /// This content store should be used for storing server log files.
        /// </remarks>
        /// <param name="contentStoreArguments">The loaded configuration to use for the content store.</param>
        /// <returns>A Logs content store instance.</returns>
        IContentStore GetLogsContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Creates an Archive content store with the given configuration.
        /// </summary>
        /// <param name="contentStoreArguments">The loaded configuration to use for the content store.</param>
        /// <returns>An Archive content store instance.</returns>
        IContentStore GetArchiveContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Creates a content store with the given configuration and content store type.
        /// </summary>
        /// <param name="contentStoreArguments">The object containing all the content store arguments.</param>
        /// <param name="contentStoreType">The content store type.</param>
        /// <returns>A content store of the given type.</returns>
        IContentStore GetSpecifiedContentStore(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType);

        /// <summary>
        /// Creates a Downloads content store with the given configuration.
        /// </summary>
        /// <param name="contentStoreArguments">The loaded configuration to use for the content store.</param>
        /// <returns>A Downloads content store instance.</returns>
        IContentStore GetDownloadsContentStore(ContentStoreArguments contentStoreArguments);
    }
}
