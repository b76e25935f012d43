namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;

    /// <summary> Represents notification channel repository interface </summary>
    public interface INotificationChannelRepository
    {
        /// <summary> Creates a new notification channel and persists it to the database</summary>
        /// <param name="notificationUserId">guid value for notification's user</param>
        /// <param name="notificationChannel">notification channel creation model</param>
        /// <param name="context">request context</param>
        /// <returns>Notfication preference creation result</returns>
        RepositoryItemResult<NotificationChannel> Create(Guid notificationUserId, NotificationChannelCreate notificationChannel, RepositoryRequestContext context);

        /// <summary> Retrieve a list of channels for a notification user</summary>
        /// <param name="notificationUserId">guid value for notification user</param>
        /// <param name="context">request context</param>
        /// <returns>List of notification channels</returns>
        RepositoryItemResult<IEnumerable<NotificationChannel>> Read(Guid notificationUserId, RepositoryRequestContext context);

        /// <summary> Delete a notification channel by Id and User Id</summary>
        /// <param name="notificationChannelId">notification channel id</param>
        /// <param name="notificationUserId">notification's user id</param>
        /// <param name="context">request context</param>
        /// <returns>channel id of deleted item</returns>
        RepositoryItemResult<Guid> Delete(Guid notificationChannelId, Guid notificationUserId, RepositoryRequestContext context);
    }
}
