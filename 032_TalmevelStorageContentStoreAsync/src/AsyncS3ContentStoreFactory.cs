/*
 * Builds asynchronous S3 content stores from the given arguments, always wrapping the raw
 * AsyncS3ContentStore in a ValidatedAsyncS3ContentStore before returning it.
 */
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
    /// <summary>
    /// Factory to create instances of asynchronous content store that use AWS S3
    /// for API interaction.
    /// </summary>
    public class AsyncS3ContentStoreFactory
    {
        /// <summary>
        /// A single shared instance; the factory keeps no state of its own.
        /// </summary>
        public static readonly AsyncS3ContentStoreFactory Instance = new AsyncS3ContentStoreFactory();

        public IAsyncContentStore MakeValidated(ContentStoreArguments contentStoreArguments)
        {
            return new ValidatedAsyncS3ContentStore(new AsyncS3ContentStore(contentStoreArguments));
        }

        public IAsyncContentStore MakeValidated(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType)
        {
            // The object initializer sets ContentStoreType on the inner store before it is handed
            // to the wrapper; the other overload leaves that property unset.
            return new ValidatedAsyncS3ContentStore(new AsyncS3ContentStore(contentStoreArguments)
            {
                ContentStoreType = contentStoreType
            });
        }
    }
}
