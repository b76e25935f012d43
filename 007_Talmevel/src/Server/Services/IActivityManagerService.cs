/*
 * Declares a WCF service contract for claiming, pinging, abdicating and resetting a queue master
 * role, with one set of operations keyed by a master GUID and another that also carries a byte
 * shard id.
 */
using System;
using System.ServiceModel;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// WCF service for activity manager.
    /// </summary>
    [ServiceContract]
    public interface IActivityManagerService
    {
        [OperationContract]
        bool BecomeQueueMaster(
            string machineName,
            int processId,
            out Guid masterId);

        [OperationContract]
        bool AbdicateQueueMaster2(byte masterShardId, Guid masterId);

        [OperationContract]
        bool PingQueueMaster(Guid masterId);

        [OperationContract]
        void ResetQueueMaster2(byte masterShardId);

        [OperationContract]
        bool PingQueueMaster2(byte masterShardId, Guid masterId);

        /// <summary>
        /// The shard id and master GUID come back as out parameters, which WCF sends in the reply
        /// message.
        /// </summary>
        [OperationContract]
        bool BecomeQueueMaster2(
            string machineName,
            int processId,
            out byte masterShardId,
            out Guid masterId);
    }
}
