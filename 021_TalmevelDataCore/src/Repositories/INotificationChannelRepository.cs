namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Interface for the NotificationChannelRepository
    /// </summary>
    public interface INotificationChannelRepository
    {
        /// <summary>
        /// Creates the specified notification channel.
        /// </summary>
        /// <param name="notificationChannel">The notification channel.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<NotificationChannel> Create(NotificationChannelCreateData notificationChannel, RepositoryRequestContext context);

        /// <summary>
        /// Reads the notification channels.
        /// </summary>
        /// <param name="notificationUserId">The notification user identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns>A IEnumerable of notification channel objects for the specified notification user id.</returns>
        RepositoryItemResult<IEnumerable<NotificationChannel>> Read(Guid notificationUserId, RepositoryRequestContext context);

        /// <summary>
        /// Deletes the specified notification channel.
        /// </summary>
        /// <param name="notificationUserId">The notification user identifier.</param>
        /// <param name="notificationChannel">The notification channel.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<Guid> Delete(Guid notificationUserId, IdNotificationChannel notificationChannel, RepositoryRequestContext context);
    }
}
