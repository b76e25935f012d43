/*
 * Declares a service contract whose every operation is keyed by a machine SID string: connecting
 * with version and capability details, reporting state, disk space and devices, getting and
 * updating a schedule, getting default media settings, and disconnecting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Data.Logging;
using Talmevel.Data.Public.Models;
using Talmevel.Media;



namespace Talmevel.Server.Services
{
    [ServiceContract]
    public interface IRegisteredRecorderControl
    {
        [OperationContract]
        void Disconnect(string machineSID);

        [OperationContract]
        ScheduleInfo GetScheduleEx(string machineSID);

        [OperationContract]
        void UpdateSchedule(string machineSID, IEnumerable<SimpleScheduledRecordingEx> updatedRecordings);

        /// <summary>
        /// Capabilities arrive as an unsigned 32-bit value, and both the request and the result
        /// carry open string-to-string dictionaries for extra data.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> ConnectWithVersionEx(
            string machineSID,
            string recorderVersion,
            string recorderBuild,
            string description,
            UInt32 recorderCapabilities,
            Dictionary<string, string> extendedData);

        /// <summary>
        /// The session id may be null, and the free disk figure is a 64-bit count.
        /// </summary>
        [OperationContract]
        RemoteRecorderConfigEx UpdateDataEx(
            string machineSID,
            RemoteRecorderState eCurrentState,
            string stateString,
            Guid? sessionID,
            Int64 diskFree,
            Guid guPublishingPoint,
            List<RecordableDeviceDescription> ConnectedDevices,
            List<DevicePreviewInfo> thumbnailInfo,
            Dictionary<string, string> extendedData);

        [OperationContract]
        RecordingMediaSettings GetDefaultMediaSettings(string machineSid);
    }
}
