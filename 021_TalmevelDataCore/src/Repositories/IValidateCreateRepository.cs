/*
 * Declares a check on an item before creation, returning a RepositoryItemResult of the item type.
 */
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    public interface IValidateCreateRepository<TItem>
    {
        RepositoryItemResult<TItem> ValidateCreate(TItem source, RepositoryRequestContext context);
    }
}
