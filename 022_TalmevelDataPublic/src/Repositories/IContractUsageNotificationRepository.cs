namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines a repository for reading and updating contract usage settings.
    /// </summary>
    public interface IContractUsageNotificationRepository
    {
        /// <summary>
        /// Gets the contract usage notification settings.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <returns>The notification settings.</returns>
        RepositoryItemResult<ContractUsageNotificationSettings> Get(RepositoryRequestContext context);

        /// <summary>
        /// Updates the contract usage notification settings.
        /// </summary>
        /// <param name="notificationSettings">The notification settings.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The updated notification settings.</returns>
        RepositoryItemResult<ContractUsageNotificationSettings> Update(ContractUsageNotificationSettings notificationSettings, RepositoryRequestContext context);
    }
}
