using System.Collections.Generic;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a network access rule group used for session access restrictions
    /// </summary>
    public class NetworkAccessRuleGroup : ModelBase<System.Guid>
    {
        /// <summary>
        /// Gets or sets the 'friendly' name of the network access rule
        /// </summary>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets whether or not this rule is considered editable
        /// </summary>
        public bool? Editable { get; set; }

        /// <summary>
        /// Gets or sets the list of network access rules
        /// </summary>
        public IList<NetworkAccessRule> Rules { get; set; }

        /// <summary>
        /// Gets or sets whether or not this rule is considered the default in the client context
        /// </summary>
        public bool? IsDefault { get; set; }
    }
}
