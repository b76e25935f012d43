using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage
{
    /// <summary>
    /// Hands out one content store per purpose: web, data, logs, archive and downloads, matching
    /// the ContentStoreType members other than Uninitialized. GetSpecifiedContentStore takes the
    /// type as an argument for callers that choose it at run time. Every method takes the same
    /// ContentStoreArguments, so the purpose comes only from which method is called or which type
    /// is passed.
    /// </summary>
    public interface IContentStoreFactory
    {
        /// <summary>
        /// Get a content store for loading/receiving web content
        /// </summary>
        IContentStore GetWebContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Get a content store for loading/receiving data content
        /// </summary>
        IContentStore GetDataContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Get a content store for loading/receiving logs content
        /// </summary>
        IContentStore GetLogsContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Get a content store for loading/receiving archive content
        /// </summary>
        IContentStore GetArchiveContentStore(ContentStoreArguments contentStoreArguments);

        /// <summary>
        /// Get a specific content store
        /// </summary>
        IContentStore GetSpecifiedContentStore(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType);

        /// <summary>
        /// Get a content store for loading/receiving downloads content
        /// </summary>
        IContentStore GetDownloadsContentStore(ContentStoreArguments contentStoreArguments);
    }
}
