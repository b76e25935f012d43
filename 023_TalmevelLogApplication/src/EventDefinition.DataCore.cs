/*
 * Declares the log events of the data core library, with ids from 21001; each gives its
 * placeholder value types, a message and a severity.
 */
using System;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the data core library (021).
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// The read and write timers are Warnings that carry the file name and the elapsed
        /// TimeSpan, so slow content-store transfers stand out next to the failure events 21003 and
        /// 21004.
        /// </summary>
        public static readonly EventDefinition<string, TimeSpan> ContentStoreRepository_ReadTimer =
            new EventDefinition<string, TimeSpan>(21001, "Reading event file {0} from the content store took {1}.", Severity.Warning);

        public static readonly EventDefinition<string, TimeSpan> ContentStoreRepository_WriteTimer =
            new EventDefinition<string, TimeSpan>(21002, "Writing event file {0} to the content store took {1}.", Severity.Warning);

        public static readonly EventDefinition<string> ContentStoreRepository_ReadFromContentStore_Exception =
            new EventDefinition<string>(21003, "Reading event file {0} from the content store failed.", Severity.Error);

        public static readonly EventDefinition<string> ContentStoreRepository_WriteToContentStore_Exception =
            new EventDefinition<string>(21004, "Writing event file {0} to the content store failed.", Severity.Error);

        /// <summary>
        /// Takes the rejected create date and the comment's Guid; the message says the current time
        /// replaces the future date.
        /// </summary>
        public static readonly EventDefinition<DateTime, Guid> TopLevelComment_InvalidCreateDate =
            new EventDefinition<DateTime, Guid>(21005, "Create date {0} of comment {1} is in the future; the current time is used instead.", Severity.Warning);
    }
}
