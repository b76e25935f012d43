/*
 * Contract that checks an item for creation and returns a result for that item.
 */
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    public interface IValidateCreateRepository<TItem>
    {
        RepositoryItemResult<TItem> ValidateCreate(TItem source, RepositoryRequestContext context);
    }
}
