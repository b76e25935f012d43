using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for NotificationPreferences
    /// </summary>
    public interface INotificationPreferenceRepository
    {
        /// <summary>
        /// Create a new NotificationPreference, or no-op if the NotificationPreference already exists
        /// </summary>
        /// <param name="notificationPreference">NotificationPreference to create</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the NotificationPreference if successful</returns>
        RepositoryItemResult<NotificationPreference> Create(NotificationPreferenceCreateData notificationPreference, RepositoryRequestContext context);

        /// <summary>
        /// Get all NotificationPreferences for a user
        /// </summary>
        /// <param name="notificationUserId">User's public ID</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing all NotificationPreferences if successful</returns>
        RepositoryItemResult<System.Collections.Generic.IEnumerable<DefaultNotificationPreference>> Read(System.Guid notificationUserId, RepositoryRequestContext context);

        /// <summary>
        /// Read a NotificationPreference by its public ID
        /// </summary>
        /// <param name="notificationPreferenceId">NotificationPreference's public Guid</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the NotificationPreference if successful</returns>
        RepositoryItemResult<NotificationPreference> ReadById(System.Guid notificationPreferenceId, RepositoryRequestContext context);

        /// <summary>
        /// Update a NotificationPreference, or no-op if it does not exist
        /// </summary>
        /// <param name="notificationPreference">NotificationPreference to update</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the NotificationPreference if successful</returns>
        RepositoryItemResult<NotificationPreference> Update(NotificationPreferenceUpdateData notificationPreference, RepositoryRequestContext context);

        /// <summary>
        /// Delete already existing NotificationPreferences
        /// </summary>
        /// <param name="notificationUserId">User's public ID</param>
        /// <param name="notificationPreference">NotificationPreference to delete</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the NotificationPreference's public GUID if successful</returns>
        RepositoryItemResult<NotificationPreference> Delete(System.Guid notificationUserId, IdNotificationPreference notificationPreference, RepositoryRequestContext context);
    }
}
