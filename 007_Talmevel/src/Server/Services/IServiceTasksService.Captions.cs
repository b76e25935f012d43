/*
 * Adds GetSimpleCaptions to the partial IServiceTasksService contract; it returns number-and-text
 * pairs for one delivery.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Talmevel.Server.Services
{
    partial interface IServiceTasksService
    {
        [OperationContract]
        IEnumerable<Tuple<double, string>> GetSimpleCaptions(int affiliationId, Guid deliveryPublicId);
    }
}
