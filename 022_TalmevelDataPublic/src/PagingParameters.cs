namespace Talmevel.Data.Public
{
    /// <summary>
    /// A set of parameters specifying how a set of items should be paginated.
    /// </summary>
    public class PagingParameters
    {
        /// <summary>
        /// Page number, starts from 0. Any number less than 0 will be interpreted as 0.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Maximum number of items to return per page. If no parameter or a value less than 1 is passed,
        /// returns up to a default value and specifies that a looser limit is enforced only on certain entities.
        /// If a value greater than the maximum is passed, sets the paging size to the maximum.
        /// </summary>
        public int? PageSize { get; set; }

        /// <summary>
        /// Name of the item that should be sorted on.
        ///
        /// If null, use the default.
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// Name of the item that should be sorted on secondarily.
        ///
        /// If null, use an ID sort.
        /// </summary>
        public string SecondarySort { get; set; }

        /// <summary>
        /// Boolean specifying whether sort is descending.
        ///
        /// Defaults to false (ascending sort).
        /// </summary>
        public bool SortDescending { get; set; }

        /// <summary>
        /// Boolean specifying whether secondary sort is descending.
        ///
        /// If no secondary sort method is set, this has no effect.
        /// </summary>
        public bool SecondarySortDescending { get; set; }

        /// <summary>
        /// Whether or not to include the total count of items that match
        /// the find criteria in the response.  Setting this to true may have
        /// performance consequences.
        /// </summary>
        public bool ComputeTotalCount { get; set; }

        /// <summary>
        /// Whether or not to include the flag that will specify whether or
        /// not there are additional pages of items that match the find
        /// criteria in the response.  Setting this to true may have performance
        /// consequences.
        /// </summary>
        public bool ComputeHasMorePages { get; set; } = true;
    }
}
