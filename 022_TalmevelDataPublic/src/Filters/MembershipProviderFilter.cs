/*
 * Carries a provider name string for membership provider queries.
 */
namespace Talmevel.Data.Public.Filters
{
    public class MembershipProviderFilter
    {
        public string Name { get; set; }
    }
}
