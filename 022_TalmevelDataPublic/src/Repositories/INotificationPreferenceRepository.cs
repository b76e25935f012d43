namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary> Represents notification preference repository interface </summary>
    public interface INotificationPreferenceRepository
    {
        /// <summary> Creates a new notification preference and persists it to the database</summary>
        /// <param name="notificationUserId">guid value for notification's user</param>
        /// <param name="notificationPreference">notification preference creation model</param>
        /// <param name="context">request context</param>
        /// <returns>Notfication preference creation result</returns>
        RepositoryItemResult<NotificationPreference> Create(Guid notificationUserId, NotificationPreferenceCreate notificationPreference, RepositoryRequestContext context);

        /// <summary> Retrieve a list of preferences for a notification user</summary>
        /// <param name="notificationUserId">guid value for notification user</param>
        /// <param name="context">request context</param>
        /// <returns>List of notificaiton preferences</returns>
        RepositoryItemResult<IEnumerable<NotificationPreference>> Read(Guid notificationUserId, RepositoryRequestContext context);

        /// <summary> Update a notification preference and save it to the database </summary>
        /// <param name="notificationPreferenceId">notification preference id</param>
        /// <param name="notificationUserId">notification user id</param>
        /// <param name="notificationPreference">updated notification preference</param>
        /// <param name="context">repository context</param>
        /// <returns>Notification preference update result</returns>
        RepositoryItemResult<NotificationPreference> Update(Guid notificationPreferenceId, Guid notificationUserId, NotificationPreferenceUpdate notificationPreference, RepositoryRequestContext context);

        /// <summary> Delete a notification preference by Id and User Id</summary>
        /// <param name="notificationPreferenceId">notification preference id</param>
        /// <param name="notificationUserId">notification's user id</param>
        /// <param name="context">request context</param>
        /// <returns>Deleted Notification Preference</returns>
        RepositoryItemResult<NotificationPreference> Delete(Guid notificationPreferenceId, Guid notificationUserId, RepositoryRequestContext context);
    }
}
