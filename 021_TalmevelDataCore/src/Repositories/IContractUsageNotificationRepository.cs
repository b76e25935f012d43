/*
 * Declares a read and an update of contract usage notification settings. Both use the same
 * ContractUsageNotificationSettings type, so a value that is read can be edited and passed back to
 * the update.
 */
namespace Talmevel.Data.Core.Repositories
{
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    public interface IContractUsageNotificationRepository
    {
        RepositoryItemResult<ContractUsageNotificationSettings> GetAllContractUsageNotificationSettings(
            RepositoryRequestContext context);

        RepositoryItemResult<ContractUsageNotificationSettings> UpdateContractUsageNotificationSettings(
            ContractUsageNotificationSettings settings,
            RepositoryRequestContext context);
    }
}
