using Talmevel.Common;
using System.Linq;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Utility methods related to processing object inclusions from the repository.
    /// </summary>
    public static class IncludeExtensions
    {
        /// <summary>
        /// Determines if an include options object is empty and unspecified.
        /// </summary>
        /// <param name="include">include options</param>
        /// <returns>true if the options are empty and specify nothing</returns>
        public static bool IsNullOrEmpty(this Public.IncludeOptions include)
        {
            // A null options object counts as empty, unlike the two checks below, which reject
            // null.
            return include == null ||
                (include.IsNamesNullOrEmpty() && include.IsCollectionsNullOrEmpty());
        }

        /// <summary>
        /// Determines if an include options object has an empty or unspecified names list.
        /// </summary>
        /// <param name="include">include options</param>
        /// <returns>true if the list is empty and specifies nothing</returns>
        public static bool IsNamesNullOrEmpty(this Public.IncludeOptions include)
        {
            ChkArg.IsNotNull(include, "include must not be null");

            return include.Names == null || !include.Names.Any();
        }

        /// <summary>
        /// Determines if an include options object has a collections list of empty and unspecified.
        /// </summary>
        /// <param name="include">include options</param>
        /// <returns>true if the collection option is empty and specifies nothing</returns>
        public static bool IsCollectionsNullOrEmpty(this Public.IncludeOptions include)
        {
            ChkArg.IsNotNull(include, "include must not be null");

            return include.Collections == null || !include.Collections.Any();
        }

        /// <summary>
        /// Tries to get a collection specification by name from the include options.
        /// </summary>
        /// <param name="include">options to search</param>
        /// <param name="name">name to find</param>
        /// <returns>the inclusion specification with the given name, or null</returns>
        public static Public.CollectionInclude GetCollectionByName(this Public.IncludeOptions include, string name)
        {
            ChkArg.IsNotNull(include, "include must not be null");

            Public.CollectionInclude matching = null;
            if (include.Collections != null)
            {
                // Matching ignores case using the current culture, so results can depend on the
                // thread culture; the first match wins on duplicate names.
                matching = include.Collections.FirstOrDefault(collectionInclude => string.Equals(collectionInclude.Name, name, System.StringComparison.CurrentCultureIgnoreCase));
            }

            return matching;
        }

        /// <summary>
        /// Validates that the max count requested in a collection inclusion is permitted
        /// </summary>
        /// <param name="include">requested inclusion</param>
        /// <param name="pagingSettings">the paging settings to use for validation min max values</param>
        /// <param name="error">error result to pass back if it is invalid</param>
        /// <returns>true if the count is within the settings</returns>
        public static bool Validate(this Public.CollectionInclude include, Public.PagingSettings pagingSettings, out Public.RepositoryResult error)
        {
            ChkArg.IsNotNull(include, "include must not be null");
            ChkArg.IsNotNull(pagingSettings, "pagingSettings must not be null");

            // No MaxCount means no limit is requested, which is always valid; a value equal to
            // MaxPageSize passes.
            if (include.MaxCount.HasValue)
            {
                if (include.MaxCount.Value > pagingSettings.MaxPageSize)
                {
                    error = new Public.RepositoryResult(Public.ResultCode.InvalidIncludeOptions, "Include collection size exceeds maximum");
                    return false;
                }
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Checks if the this enum include option was requested in the include options.
        /// </summary>
        /// <typeparam name="T">enum type</typeparam>
        /// <param name="include">include options</param>
        /// <param name="option">option to search for</param>
        /// <returns>true if the exact option is requested or no options were specified</returns>
        public static bool SpecifiesOption<T>(this Public.IncludeOptions include, T option)
        {
            // Null options or a null names list mean every option is included; an empty list means
            // none. The enum value is compared by its name, ignoring case.
            return include == null || include.Names == null || include.Names.Contains(option.ToString(), System.StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
