/*
 * Turns an encoder task and a session id into content store arguments and asks the factory for
 * that session's data store or web store. Both methods check their inputs the same way and differ
 * only in which factory method they call. The store they return belongs to the caller.
 */
using System;
using Talmevel.Common;
using Talmevel.Server.Services;
using Talmevel.Storage.ContentStore.Async;

namespace Talmevel.Media.ContentRetrieval
{
    /// <summary>
    /// Opens the content stores of a session that an encoder task names; the caller disposes the store.
    /// </summary>
    public static class TaskWorkerHelpers
    {
        public static IAsyncContentStore OpenDataContentStore(EncoderTask task, IAsyncContentStoreFactory asyncContentStoreFactory, Guid sessionId)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkArg.IsNotNull(asyncContentStoreFactory, nameof(asyncContentStoreFactory));
            // The store arguments come from the task and the session id together, so one task can
            // open the stores of different sessions.
            return asyncContentStoreFactory.GetDataContentStore(task.GetContentStoreArguments(sessionId));
        }

        public static IAsyncContentStore OpenWebContentStore(EncoderTask task, IAsyncContentStoreFactory asyncContentStoreFactory, Guid sessionId)
        {
            ChkArg.IsNotNull(task, nameof(task));
            ChkArg.IsNotNull(asyncContentStoreFactory, nameof(asyncContentStoreFactory));
            return asyncContentStoreFactory.GetWebContentStore(task.GetContentStoreArguments(sessionId));
        }
    }
}
