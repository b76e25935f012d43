using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Filter for receivers. Used to filter the results provided by the suggestion resource for users and groups.
    /// </summary>
    public class SuggestReceiverFilter
    {
        /// <summary>
        /// Together with NoAccessToItemType, excludes receivers who already have access to that
        /// item.
        /// </summary>
        public Guid? NoAccessToItemId { get; set; }

        public string NoAccessToItemType { get; set; }

        public string SearchTerm { get; set; }

        /// <summary>
        /// Indicates whether only users created out of Talmevel should be returned.
        /// </summary>
        public bool CreatedUsersOnly { get; set; }

        /// <summary>
        /// Copies the properties from this object to the passed in filter
        /// </summary>
        /// <param name="filter">The object used to copy our properties</param>
        public void CopyTo(SuggestReceiverFilter filter)
        {
            // A shallow copy of field values; the target must not be null.
            filter.NoAccessToItemId = NoAccessToItemId;
            filter.NoAccessToItemType = NoAccessToItemType;
            // Strings are assigned by reference, which is safe since strings are immutable.
            filter.SearchTerm = SearchTerm;
            filter.CreatedUsersOnly = CreatedUsersOnly;
        }
    }
}
