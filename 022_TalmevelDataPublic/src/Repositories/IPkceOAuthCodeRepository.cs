namespace Talmevel.Data.Public.Repositories
{
    /// <summary>
    /// Encapsulates PKCE OAuth code challenges.
    /// </summary>
    public interface IPkceOAuthCodeRepository
    {
        /// <summary>
        /// Given the OAuth authorization code as the cache key, get the
        /// requested code challenge.
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>
        /// The code challenge, or '' if the cache key was not found in the cache
        /// </returns>
        RepositoryItemResult<string> GetCodeChallenge(RepositoryRequestContext context);
    }
}
