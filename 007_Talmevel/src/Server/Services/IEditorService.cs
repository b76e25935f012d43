/*
 * Declares the editor service contract: reading a delivery's sessions, thumbnails and histogram,
 * saving or renaming deliveries, creating, copying and deleting them, and listing folders and
 * their sessions. Deliveries, streams, folders and sessions are addressed by Guid ids.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization.Json;
using Talmevel.Data.Logging;
using System.Linq.Expressions;

namespace Talmevel.Server.Services
{
    [ServiceContract(Namespace = "http://services.example")]
    public interface IEditorService
    {
        [OperationContract]
        Talmevel.WCFLib.Editor.SessionData GetSessionDataForDelivery( Guid deliveryPublicID, int maxSourceThumbs );

        [OperationContract]
        Talmevel.WCFLib.Editor.DeliveryData GetSessionsForDelivery(Guid deliveryPublicID, int maxSourceThumbs);

        /// <summary>
        /// Returns the histogram for one stream as a raw byte array, with no format described in
        /// the contract.
        /// </summary>
        [OperationContract]
        byte[] GetHistogram(Guid streamPublicID);

        [OperationContract]
        Talmevel.WCFLib.Editor.EventData[] Thumbnails(Guid streamPublicID);

        /// <summary>
        /// Shares its argument list with UpdateDeliveryAvailabilityWindow: the delivery's public
        /// id, its name and the full delivery data.
        /// </summary>
        [OperationContract]
        void SaveDelivery(Guid deliveryPublicID, string deliveryName, Talmevel.WCFLib.Editor.DeliveryData delivery);

        [OperationContract]
        void UpdateDeliveryAvailabilityWindow(Guid deliveryPublicID, string deliveryName, Talmevel.WCFLib.Editor.DeliveryData delivery);

        /// <summary>
        /// Gets folders and counts of sessions in them for the user.
        /// </summary>
        /// <param name="search">Optional search string.</param>
        /// <param name="page">0-based page number.</param>
        [OperationContract]
        Server.Services.EditorData.Folder[] GetFolders(string search, int page);

        /// <summary>
        /// Unlike GetFolders, this has no page argument.
        /// </summary>
        [OperationContract]
        Server.Services.EditorData.SessionInFolder[] GetSessionsForFolder(Guid folderPublicId, string search);

        [OperationContract]
        void RenameDelivery(Talmevel.WCFLib.Editor.DeliveryReference delivery);

        /// <summary>
        /// Creating keys off a session id and copying off an existing delivery id; both take the
        /// new delivery's reference.
        /// </summary>
        [OperationContract]
        void CreateDelivery(Guid sessionId, Talmevel.WCFLib.Editor.DeliveryReference newDelivery);

        [OperationContract]
        void CopyDelivery(Guid deliveryId, Talmevel.WCFLib.Editor.DeliveryReference newDelivery);

        [OperationContract]
        void DeleteDelivery(Guid deliveryId);

        [OperationContract]
        void RefreshAuthCookie();
    }
}
