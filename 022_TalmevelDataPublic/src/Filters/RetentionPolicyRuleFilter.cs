/*
 * Declares a filter type for retention policy rules with no criteria members.
 */
namespace Talmevel.Data.Public.Filters
{
    public class RetentionPolicyRuleFilter
    {
    }
}
