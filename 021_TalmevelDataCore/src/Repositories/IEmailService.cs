/*
 * Declares one operation that sends a share email for a list of Access items with the given
 * content and reports only a RepositoryResult.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models;

    public interface IEmailService
    {
        RepositoryResult SendShareEmail(string typeName, List<Access> accessItems, string content, bool includeEvents, RepositoryRequestContext context);
    }
}
