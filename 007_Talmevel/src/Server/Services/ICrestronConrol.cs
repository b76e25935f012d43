/*
 * Declares a service contract for driving a recorder by PIN: start, extend, pause, resume and stop
 * a recording, or query its state, each returning a RegisteredRecorderCommandResult.
 */
using System.ServiceModel;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Data.Logging;
using Talmevel.Data.Public.Models;



namespace Talmevel.Server.Services
{
    [ServiceContract]
    public interface ICrestronConrol
    {
        /// <summary>
        /// Only the start and continue operations take a duration, passed as a double.
        /// </summary>
        [OperationContract]
        RegisteredRecorderCommandResult StartRecording(string PIN, double howlong);

        [OperationContract]
        RegisteredRecorderCommandResult ContinueRecording(string PIN, double howlong);

        [OperationContract]
        RegisteredRecorderCommandResult PauseRecording(string PIN);

        [OperationContract]
        RegisteredRecorderCommandResult UnpauseRecording(string PIN);

        [OperationContract]
        RegisteredRecorderCommandResult StopRecording(string PIN);

        [OperationContract]
        RegisteredRecorderCommandResult QueryRecorderState(string PIN);
    }
}
