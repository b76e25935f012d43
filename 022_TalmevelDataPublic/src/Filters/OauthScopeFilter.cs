/*
 * Carries an optional public-only flag for OAuth scope queries.
 */
namespace Talmevel.Data.Public.Filters
{
    public class OauthScopeFilter
    {
        public bool? PublicOnly { get; set; }
    }
}
