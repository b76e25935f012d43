namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Options for how to perform paging
    /// </summary>
    public class PagingOptions
    {
        /// <summary>
        /// Index of the item to start retrieving results from
        /// </summary>
        public int ItemIndex { get; set; }

        /// <summary>
        /// Number of items per page
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Name of column to sort by
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// Name of secondary column to sort by 
        /// </summary>
        public string SecondarySort { get; set; }

        /// <summary>
        /// True to sort descending, false to sort ascending
        /// </summary>
        public bool SortDescending { get; set; }

        /// <summary>
        /// True to sort the secondary values descending, false to sort ascending
        /// </summary>
        public bool SecondarySortDescending { get; set; }

        /// <summary>
        /// True to compute the total count of matching items
        /// </summary>
        public bool ComputeTotalCount { get; set; }
    }
}
