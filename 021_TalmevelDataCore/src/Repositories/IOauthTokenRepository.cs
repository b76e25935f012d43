using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for oauth token related database interaction
    /// </summary>
    public interface IOauthTokenRepository :
        IRepository<long, AuthToken>,
        IRepositoryQuery<AuthToken, PagingOptions, OauthTokenFilter>,
        IFilteredDeleteRepository<long, OauthDeleteTokenFilter>
    {
        /// <summary>
        /// Read the tokens of a specified user
        /// </summary>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="filter">Options for how results should be filtered</param>
        /// <param name="includes">Options for which items should be included in the return value, for performance reasons</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing an IEnumerable of AuthToken and paging data, filtered by a OauthTokenFilter</returns>
        RepositoryQueryResult<AuthToken> ReadTokensByUser(PagingOptions paging, OauthTokenFilter filter, IncludeOptions includes, RepositoryRequestContext context);
    }
}
