using Talmevel.Data.Public;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Defines the set of repository error codes
    /// </summary>
    public static class RepositoryErrors
    {
        /// <summary>
        /// Error codes related to deliveries lists
        /// </summary>
        public static class DeliveryList
        {
            /// <summary>Change of types not supported</summary>
            public const String TypeChangeNotSupported = "TypeChangeNotSupported";
            /// <summary>Unique types can only exist once per list</summary>
            public const String UniqueTypeAlreadyExists = "UniqueTypeAlreadyExists";
            /// <summary>Provided update date does not match the existing delivery list update date</summary>
            public const String UpdateDateDoesNotMatch = "UpdateDateDoesNotMatch";
            /// <summary>List index out of range error</summary>
            public const String ListItemIndexOutOfRange = "ListItemIndexOutOfRange";
            /// <summary>Copy source request is invalid</summary>
            public const String InvalidCopySource = "InvalidCopySource";
            /// <summary>The provided deliveries are already in the list</summary>
            public const String ItemAlreadyInList = "ItemAlreadyInList";
        }
    }
}
