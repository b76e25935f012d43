/*
 * Carries a user string for narrowing sharing connection queries.
 */
namespace Talmevel.Data.Public.Filters
{
    public class SharingConnectionFilter
    {
        public string ConnectsUser { get; set; }
    }
}
