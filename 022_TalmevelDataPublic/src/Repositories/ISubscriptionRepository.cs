/*
 * Declares subscription storage linking users to subscribable items. Subscriptions are created and
 * deleted as whole Subscription objects, and three Read overloads are told apart by their
 * parameters.
 */
namespace  Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;
    using static Talmevel.Data.Public.Models.Sort.SortFields;
    using System;

    public interface ISubscriptionRepository
    {
        RepositoryItemResult<Subscription> Create(Subscription subscription, RepositoryRequestContext context);

        RepositoryItemResult<Subscription> Delete(Subscription subscription, RepositoryRequestContext context);

        /// <summary>
        /// Reads the single subscription of one user to one subscribable.
        /// </summary>
        RepositoryItemResult<Subscription> Read(
            Guid userId,
            Subscribable subscribable,
            RepositoryRequestContext context);

        /// <summary>
        /// Returns a filtered and sorted query result of subscription details for one user, with no
        /// paging parameter.
        /// </summary>
        RepositoryQueryResult<SubscriptionDetails> Read(
            Guid userId,
            SubscriptionFilter subscriptionFilter,
            SubscriptionSortFields sortField,
            Models.Sort.SortBase.SortOrder sortOrder,
            RepositoryRequestContext context);

        RepositoryItemResult<SubscribableDetails> Read(Subscribable subscribable, RepositoryRequestContext context);
    }
}
