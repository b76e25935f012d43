namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a network access rule
    /// Note this type is used internally, but isn't exposed on the server public interface
    /// </summary>
    public class NetworkAccessRule : ModelBase
    {
        /// <summary>
        /// Gets or sets the 'friendly' name of the network access rule
        /// </summary>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the network rule type
        /// </summary>
        public NetworkAccessRuleType RuleType { get; set; }

        /// <summary>
        /// Gets or sets the actual raw rule value (e.g. IPv4 address)
        /// </summary>
        public string RuleValue { get; set; }
    }
}
