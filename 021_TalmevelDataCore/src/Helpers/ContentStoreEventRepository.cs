/*
 * Reads, writes and deletes one serialized object per content store key. Each public method gets a
 * content store from the factory and disposes it when done, so no store is kept between calls.
 * Reads and writes pass through the injected serializer, are timed, and log the key with any
 * exception before rethrowing it; deletes are neither timed nor logged.
 */
using Talmevel.Log.Application;
using Talmevel.Shared.Utilities;
using Talmevel.Storage;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.IO;

namespace Talmevel.Data.Core.Helpers
{
    public class ContentStoreEventRepository<TStorage>
    {
        /// <summary>
        /// Reads or writes that last longer than one second are logged by the timer callback.
        /// </summary>
        private static readonly TimeSpan IO_DURATION_WARNING_THRESHOLD = new TimeSpan(0, 0, 1);

        private IContentStoreFactory ContentStoreFactory;
        private IContentStoreEventSerializer<TStorage> Serializer;

        public ContentStoreEventRepository(
            IContentStoreFactory contentStoreFactory,
            IContentStoreEventSerializer<TStorage> serializer)
        {
            ContentStoreFactory = contentStoreFactory;
            Serializer = serializer;
        }

        public TStorage Read(ContentStoreArguments contentStoreArguments, string contentStoreKey)
        {
            TStorage result = default(TStorage);
            // The store is disposed at the end of the using block even when the read throws.
            using (var contentStore = this.ContentStoreFactory.GetDataContentStore(contentStoreArguments))
            {
                result = ReadFromContentStore(contentStore, contentStoreKey);
            }
            return result;
        }

        public void Write(ContentStoreArguments contentStoreArguments, string contentStoreKey, TStorage data)
        {
            using (var contentStore = this.ContentStoreFactory.GetDataContentStore(contentStoreArguments))
            {
                WriteToContentStore(contentStore, contentStoreKey, data);
            }
        }

        public void DeleteFile(ContentStoreArguments contentStoreArguments, string contentStoreKey)
        {
            using (var contentStore = this.ContentStoreFactory.GetDataContentStore(contentStoreArguments))
            {
                contentStore.DeleteObject(contentStoreKey);
            }
        }

        public void DeleteFolder(ContentStoreArguments contentStoreArguments, string contentStoreKey)
        {
            using (var contentStore = this.ContentStoreFactory.GetDataContentStore(contentStoreArguments))
            {
                contentStore.DeleteFolder(contentStoreKey);
            }
        }

        private void WriteToContentStore(IContentStore contentStore, string key, TStorage data)
        {
            try
            {
                using (CreateTimer(EventDefinition.ContentStoreRepository_WriteTimer, key))
                using (Stream dataStream = new MemoryStream())
                {
                    // The serializer writes into memory first, which leaves the position at the
                    // end, so the stream is rewound to zero before the upload starts.
                    Serializer.Serialize(dataStream, data);

                    dataStream.Seek(0, SeekOrigin.Begin);
                    contentStore.PutObject(key, dataStream);
                }
            }
            catch (Exception e)
            {
                // The key is logged before the bare throw rethrows the original exception with its
                // stack trace, so callers still see the failure.
                ApplicationLogger.LogSafe<string>(EventDefinition.ContentStoreRepository_WriteToContentStore_Exception, key, e);
                throw;
            }
        }

        private TStorage ReadFromContentStore(IContentStore contentStore, string key)
        {
            TStorage result = default(TStorage);
            try
            {
                using (CreateTimer(EventDefinition.ContentStoreRepository_ReadTimer, key))
                {
                    // When the key is absent, nothing is read and the method returns
                    // default(TStorage), which is null for reference types, instead of throwing.
                    if (contentStore.FileExists(key))
                    {
                        using (var dataStream = contentStore.GetObject(key))
                        {
                            result = Serializer.Deserialize(dataStream);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe<string>(EventDefinition.ContentStoreRepository_ReadFromContentStore_Exception, key, e);
                throw;
            }

            return result;
        }

        private ActionTimer CreateTimer(EventDefinition<string, TimeSpan> timerEvent, string key)
        {
            // The callback receives the measured duration and logs it against the key only above
            // the threshold; for example, 1.2 seconds is logged and 0.8 seconds is not.
            return new ActionTimer(null, duration =>
            {
                if (duration > IO_DURATION_WARNING_THRESHOLD)
                {
                    ApplicationLogger.LogSafe<string, TimeSpan>(timerEvent, key, duration, null);
                }
            });
        }
    }
}
