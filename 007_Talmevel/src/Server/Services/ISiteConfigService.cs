/*
 * Declares a WCF contract with one operation, clearing the cache for one affiliation.
 */
using System.ServiceModel;

namespace Talmevel.Server.Services
{
    [ServiceContract]
    public interface ISiteConfigService
    {
        [OperationContract]
        void ClearCache(int affiliationId);
    }
}
