/*
 * Builds async content stores from ContentStoreArguments, choosing the backend from the preferred
 * type. S3 comes from the injected S3 factory; UNC gives a UNC store on Windows and a file-system
 * store elsewhere; Path gives a file-system store. Both of the last two are wrapped in a
 * validator. Every public Get method builds a store through GetConfiguredContentStore and then
 * sets its ContentStoreType, so one argument set can serve several roles. On non-Windows hosts,
 * UNC arguments first have their root paths moved from a Windows prefix onto a Linux mount.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
    public class AsyncContentStoreFactory : IAsyncContentStoreFactory
    {
        /// <summary>
        /// Shared instance wired to the default S3 factory; the constructor lets a caller supply
        /// another factory instead.
        /// </summary>
        public static readonly AsyncContentStoreFactory Instance = new AsyncContentStoreFactory(AsyncS3ContentStoreFactory.Instance);
        /// <summary>
        /// Compared against the lower-cased path, so it must stay lower case to match. Its trailing
        /// separator means the remainder left after Substring is relative.
        /// </summary>
        private const string devBoxWindowsRoot = "c:\\talmevel\\";
        private const string devBoxLinuxRoot = "/host/talmevel";

        private readonly AsyncS3ContentStoreFactory s3ContentStoreFactory;

        public AsyncContentStoreFactory(AsyncS3ContentStoreFactory s3ContentStoreFactory)
        {
            this.s3ContentStoreFactory = s3ContentStoreFactory;
        }

        public IAsyncContentStore GetWebContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);
            
            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Web;

            return contentStore;
        }

        public IAsyncContentStore GetDataContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);
            
            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Data;

            return contentStore;
        }

        public IAsyncContentStore GetLogsContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);
            
            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Log;

            return contentStore;
        }

        public IAsyncContentStore GetArchiveContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);
            
            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Archive;

            return contentStore;
        }

        public IAsyncContentStore GetDownloadsContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);

            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Downloads;

            return contentStore;
        }

        /// <summary>
        /// Maps a role to the matching Get method; a type with no case here returns null instead of
        /// throwing.
        /// </summary>
        public IAsyncContentStore GetSpecifiedContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments, ContentStore.Common.ContentStoreType contentStoreType)
        {
            IAsyncContentStore contentStore = null;

            switch (contentStoreType)
            {
                case ContentStore.Common.ContentStoreType.Data:
                    contentStore = GetDataContentStore(contentStoreArguments);
                    break;
                case ContentStore.Common.ContentStoreType.Log:
                    contentStore = GetLogsContentStore(contentStoreArguments);
                    break;
                case ContentStore.Common.ContentStoreType.Web:
                    contentStore = GetWebContentStore(contentStoreArguments);
                    break;
                case ContentStore.Common.ContentStoreType.Archive:
                    contentStore = GetArchiveContentStore(contentStoreArguments);
                    break;
                case ContentStore.Common.ContentStoreType.Downloads:
                    contentStore = GetDownloadsContentStore(contentStoreArguments);
                    break;
            }

            return contentStore;
        }

        /// <summary>
        /// Builds the same store as GetDownloadsContentStore, with its role set to Downloads.
        /// </summary>
        public IAsyncContentStore GetUnspecifiedContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            var contentStore = GetConfiguredContentStore(contentStoreArguments);

            contentStore.ContentStoreType = ContentStore.Common.ContentStoreType.Downloads;

            return contentStore;
        }
        
        /// <summary>
        /// Throws NotImplementedException for any preferred type other than S3, UNC or Path. The
        /// UNC and Path branches construct a new store on every call.
        /// </summary>
        private IAsyncContentStore GetConfiguredContentStore(ContentStore.Common.ContentStoreArguments contentStoreArguments)
        {
            ChkArg.IsNotNull(contentStoreArguments, "contentStoreArguments");

            IAsyncContentStore contentStore = null;

            switch (contentStoreArguments.PreferredContentStoreType)
            {
                case ContentStore.Common.PreferredContentStoreType.S3:
                    contentStore = s3ContentStoreFactory.MakeValidated(contentStoreArguments);
                    break;
                case ContentStore.Common.PreferredContentStoreType.UNC:
                    {
                        // On other platforms a UNC request falls back to a file-system store over
                        // roots translated by SanitizeRootPaths, while the Path type gets no
                        // translation.
                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                        {
                            contentStore = new AsyncContentStoreValidator<UNCContentStore>(new UNCContentStore(contentStoreArguments));
                        }
                        else
                        {
                            contentStore = new AsyncContentStoreValidator<FileSystemContentStore>(new FileSystemContentStore(SanitizeRootPaths(contentStoreArguments)));
                        }
                        break;
                    }
                case ContentStore.Common.PreferredContentStoreType.Path:
                    contentStore = new AsyncContentStoreValidator<FileSystemContentStore>(new FileSystemContentStore(contentStoreArguments));
                    break;
                default:
                    throw new NotImplementedException(string.Format("Content store type {0} has not been implemented.", contentStoreArguments.PreferredContentStoreType));
            }
            return contentStore;
        }

        private static string SwapWindowsRoot(string path)
        {
            // Paths outside the Windows prefix, and null paths, are only sanitised. For example,
            // "C:\talmevel\data" becomes "/host/talmevel" joined with "data".
            if (path?.ToLower()?.StartsWith(devBoxWindowsRoot) != true) return PathHelpers.SanitizePath(path);
            // The cut length comes from the constant, and because the match used ToLower, a path
            // such as "C:\Talmevel\x" is cut at the same position as its lower-case form.
            return PathHelpers.SanitizePath(Path.Combine(devBoxLinuxRoot, path.Substring(devBoxWindowsRoot.Length)));
        }

        /// <summary>
        /// Builds a new argument set that passes only the five root paths through SwapWindowsRoot;
        /// id, preferred type, credentials, profile and region are carried over unchanged.
        /// </summary>
        internal static ContentStoreArguments SanitizeRootPaths(ContentStoreArguments csa)
        {
            return new ContentStoreArguments(csa.ContentStoreId, SwapWindowsRoot(csa.ArchiveContentStoreRoot), SwapWindowsRoot(csa.DataContentStoreRoot), SwapWindowsRoot(csa.DownloadContentStoreRoot),
                SwapWindowsRoot(csa.LogStoreRoot), SwapWindowsRoot(csa.WebContentStoreRoot), csa.PreferredContentStoreType, csa.Username, csa.Password, csa.Profile, csa.Region);
        }
    }
}
