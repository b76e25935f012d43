namespace Talmevel.Data.Public.Models.Sort
{
    /// <summary>
    /// Base class for sorting
    /// </summary>
    public class SortBase
    {
        /// <summary>
        /// Sort options
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Ascending order
            /// </summary>
            Asc = 0,

            /// <summary>
            /// Descending Order
            /// </summary>
            Desc = 1
        }
    }
}
