namespace Talmevel.Data.Core.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;

    /// <summary>
    /// Supplies the configured identity providers in priority order.
    /// </summary>
    public interface IIdProvider
    {
        /// <summary>
        /// Returns all IdProviders ordered by increasing priority
        /// </summary>
        /// <param name="descriptor">for logging/tracing, a the endpoint or repository function that requested this</param>
        /// <returns></returns>
        IEnumerable<IdProvider> GetIdProvidersOrdered(
            string descriptor
        );
    }
}
