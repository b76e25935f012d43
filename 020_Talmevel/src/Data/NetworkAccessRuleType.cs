/*
 * Kinds of network access rule; IPWhiteList (0) is the only member.
 */
namespace Talmevel.Data
{
    public enum NetworkAccessRuleType
    {
        IPWhiteList = 0
    }
}
