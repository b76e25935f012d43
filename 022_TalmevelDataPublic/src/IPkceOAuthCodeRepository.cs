using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Supplies the stored challenge so the token endpoint can check the code verifier.
    /// </summary>
    public interface IPkceOAuthCodeRepository
    {
        /// <summary>
        /// Gets the RFC 7636 code challenge value for an authorization request.
        /// </summary>
        /// <param name="context">Encapsulates state for OAuth request.</param>
        RepositoryItemResult<string> GetCodeChallenge(RepositoryRequestContext context);
    }
}
