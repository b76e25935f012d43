using Talmevel.Data.Public.Attributes;
using System;
using System.Linq;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing MembershipProvider information
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 100)]
    public class MembershipProvider : ModelBase<Guid>
    {
        /// <summary>
        /// Gets or sets a longer description of this provider, or null if not available.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether Talmevel can directly modify this provider
        /// </summary>
        public bool IsInternal { get; set; }

        /// <summary>
        /// Gets or sets whether user accounts from this provider map to unique user accounts in Talmevel.
        /// </summary>
        public bool UnifyAccounts { get; set; }
    }
}
