using System.Collections.Generic;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// The result of an operation applied to a batch of items.
    /// </summary>
    public class BatchResult<T>
    {
        /// <summary>
        /// The items for which the operation succeeded.
        /// </summary>
        public IEnumerable<T> Succeeded { get; set; }

        /// <summary>
        /// The items for which the operation failed, along with the reason.
        /// </summary>
        public IEnumerable<ErrorResult<T>> Failed { get; set; }
    }
}
