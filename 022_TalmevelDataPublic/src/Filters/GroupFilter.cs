using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Inherits suggestion criteria and adds membership and editability options.
    /// </summary>
    public class GroupFilter : SuggestGroupFilter
    {
        public Guid? MemberId { get; set; }
        public Guid? NotMemberId { get; set; }
        public bool? IsEditable { get; set; }
        /// <summary>
        /// Null leaves the editability of the membership provider unfiltered.
        /// </summary>
        public bool? IsFromEditableMembershipProvider { get; set; }
        /// <summary>
        /// When true, includes external groups that would not normally appear in the returned
        /// group listing
        /// </summary>
        public bool IncludeExternalGroups { get; set; }
    }
}
