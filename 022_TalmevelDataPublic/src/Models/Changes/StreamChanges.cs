using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents changes made to streams of a shared link
    /// </summary>
    /// <seealso cref="Interfaces.IModifyStreams"/>
    public class StreamChanges {
        /// <summary>
        /// The set of streams that will be create in this shared link
        /// </summary>
        public IList<StreamCreate> ToAdd { get; set; }
        /// <summary>
        /// The set of streams that will be deleted in this shared link
        /// </summary>
        public IList<StreamDelete> ToDelete { get; set; }
    }
}
