using System;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for subscription related database interaction.
    /// </summary>
    public interface ISubscriptionRepository
    {
        /// <summary>
        /// Creates a new subscription for the user.
        /// Supports either an ASP id or a delivery.
        /// This operation is no-op if the subscription already exists.
        /// </summary>
        /// <param name="subscription">The Subscription to Create</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the Subscription if successful</returns>
        RepositoryItemResult<Subscription> Create(SubscriptionCreateData subscription, RepositoryRequestContext context);

        /// <summary>
        /// Deletes the specified subscription for a user.
        /// This operation is no-op if the subscription doesn't exist.
        /// </summary>
        /// <param name="subscription">The Subscription to Delete</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the deleted Subscription if successful</returns>
        RepositoryItemResult<Subscription> Delete(SubscriptionDeleteData subscription, RepositoryRequestContext context);

        /// <summary>
        /// Gets a subscription for a particular user. Supports either an ASP id or a delivery.
        /// </summary>
        /// <param name="userId">Public ID of the User</param>
        /// <param name="subscribable">Either an ASP id or a delivery</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the Subscription if successful</returns>
        RepositoryItemResult<Subscription> Read(Guid userId, Subscribable subscribable, RepositoryRequestContext context);

        /// <summary>
        /// Read (with paging) an IEnumerable of Subscriptions.
        /// </summary>
        /// <param name="userId">User's public ID</param>
        /// <param name="subscriptionFilter">Filter to apply</param>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing an IEnumerable of Subscriptions and paging data, filtered by SubscriptionFilter</returns>
        RepositoryQueryResult<Subscription> Read(Guid userId, SubscriptionFilter subscriptionFilter, PagingOptions paging, RepositoryRequestContext context);

        /// <summary>
        /// Reads a subscribable item. Supports either an ASP id or a delivery.
        /// </summary>
        /// <param name="subscribable">Either an ASP id or a delivery</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the Subscribable if successful</returns>
        RepositoryItemResult<Subscribable> Read(Subscribable subscribable, RepositoryRequestContext context);
    }
}
