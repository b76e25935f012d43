using System;
using System.Runtime.InteropServices;
using Talmevel.Common;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.S3;

namespace Talmevel.Storage
{
    /// <summary>
    /// Factory for producing content stores
    /// </summary>
    public class ContentStoreFactory : IContentStoreFactory
    {
        /// <summary>
        /// Gets the ContentStoreFactory class instance
        /// </summary>
        public static readonly ContentStoreFactory Instance = new ContentStoreFactory(S3ContentStoreFactory.Instance);

        /// <summary>
        /// Used only when S3 is the preferred type; UNC stores never touch it.
        /// </summary>
        private readonly S3ContentStoreFactory s3ContentStoreFactory;

        /// <summary>
        /// Creates a new ContentStoreFactory instance
        /// </summary>
        public ContentStoreFactory(S3ContentStoreFactory s3ContentStoreFactory)
        {
            this.s3ContentStoreFactory = s3ContentStoreFactory;
        }

        /// <summary>
        /// Gets a web content store
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        public IContentStore GetWebContentStore(ContentStoreArguments contentStoreArguments)
        {
            var wcs = GetConfiguredContentStore(contentStoreArguments);
            // The category is set on the store after it is built. Construction therefore cannot
            // depend on it, and each call returns a new store with its own tag.
            wcs.ContentStoreType = ContentStoreType.Web;

            return wcs;
        }

        /// <summary>
        /// Gets a data content store
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        public IContentStore GetDataContentStore(ContentStoreArguments contentStoreArguments)
        {
            var dcs = GetConfiguredContentStore(contentStoreArguments);
            dcs.ContentStoreType = ContentStoreType.Data;

            return dcs;
        }

        /// <summary>
        /// Gets a logs content store
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        public IContentStore GetLogsContentStore(ContentStoreArguments contentStoreArguments)
        {
            var lcs = GetConfiguredContentStore(contentStoreArguments);
            lcs.ContentStoreType = ContentStoreType.Logs;

            return lcs;
        }

        /// <summary>
        /// Gets an archive content store
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        public IContentStore GetArchiveContentStore(ContentStoreArguments contentStoreArguments)
        {
            var acs = GetConfiguredContentStore(contentStoreArguments);
            acs.ContentStoreType = ContentStoreType.Archive;

            return acs;
        }

        /// <summary>
        /// Gets an content store for downloads
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        public IContentStore GetDownloadsContentStore(ContentStoreArguments contentStoreArguments)
        {
            var dcs = GetConfiguredContentStore(contentStoreArguments);
            dcs.ContentStoreType = ContentStoreType.Downloads;

            return dcs;
        }

        /// <summary>
        /// Gets a content store of the specified type
        /// </summary>
        /// <param name="contentStoreArguments">The shared arguments to initialize the content store. Must not be null.</param> 
        /// <param name="contentStoreType">Type of content store to get</param>
        public IContentStore GetSpecifiedContentStore(ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType)
        {
            // Unlike GetConfiguredContentStore, an unrecognised category does not throw; the
            // default case leaves this null, so callers must check the result.
            IContentStore storeToReturn = null;
            switch(contentStoreType)
            {
                // Each case goes through the matching public method, so the category tag is
                // applied the same way as in a direct call.
                case ContentStoreType.Data:
                    storeToReturn = GetDataContentStore(contentStoreArguments);
                    break;
                case ContentStoreType.Logs:
                    storeToReturn = GetLogsContentStore(contentStoreArguments);
                    break;
                case ContentStoreType.Web:
                    storeToReturn = GetWebContentStore(contentStoreArguments);
                    break;
                case ContentStoreType.Archive:
                    storeToReturn = GetArchiveContentStore(contentStoreArguments);
                    break;
                case ContentStoreType.Downloads:
                    storeToReturn = GetDownloadsContentStore(contentStoreArguments);
                    break;
                default:
                    break;
            }
            return storeToReturn;
        }

        /// <summary>
        /// Picks the back end from PreferredContentStoreType alone. The content category plays no
        /// part in it, so all five categories get the same kind of store for the same arguments.
        /// </summary>
        private IContentStore GetConfiguredContentStore(ContentStoreArguments contentStoreArguments)
        {
            // All public Get methods pass through here, so this is where their "must not be null"
            // contract is enforced before PreferredContentStoreType is read.
            ChkArg.IsNotNull(contentStoreArguments, nameof(contentStoreArguments));

            IContentStore contentStore = null;

            switch (contentStoreArguments.PreferredContentStoreType)
            {
                case PreferredContentStoreType.UNC:
                {
                    // The UNC store is wrapped here so its callers go through
                    // ContentStoreValidator, like the S3 path. Off Windows the file-system store takes its place, with
                    // its roots rewritten as the async factory does.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        contentStore = new ContentStoreValidator<UNCContentStore>(new UNCContentStore(contentStoreArguments));
                    }
                    else
                    {
                        contentStore = new ContentStoreValidator<FileSystemContentStore>(new FileSystemContentStore(AsyncContentStoreFactory.SanitizeRootPaths(contentStoreArguments)));
                    }
                }
                break;
                case PreferredContentStoreType.Path:
                    contentStore = new ContentStoreValidator<FileSystemContentStore>(new FileSystemContentStore(contentStoreArguments));
                    break;
                case PreferredContentStoreType.S3:
                {
                    // S3 construction is handed to the injected factory, so tests or other hosts
                    // can supply their own S3ContentStoreFactory.
                    contentStore = s3ContentStoreFactory.MakeValidated(contentStoreArguments);
                }
                break;
                default:
                    // Any PreferredContentStoreType other than UNC, Path or S3 fails here, so every
                    // public Get method throws for it rather than returning null.
                    throw new NotImplementedException("The preferred content store type has not been implemented.");
            }

            return contentStore;
        }
    }
}
