using Talmevel.Cloud.Common.ComputeEnvironment;
using Talmevel.Data.Core.Models;
using Talmevel.Network;
using Talmevel.Shared.Locations;
using Talmevel.Data;
using System;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// A little helper for logging activity on the server from another machine
    /// </summary>
    public static class RemoteActivityLogger
    {
        /// <summary>
        /// Has the logging been turned on?  This is to enable quick save-a-few-cpu-cycles implementation.
        ///
        /// Defaults to TRUE
        /// </summary>
        public static bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// The name of the web server whose service tasks endpoint is used to log activities. This allows us to specify the local
        /// webserver to log activities if you're trying to debug locally.
        /// </summary>
        public static string InternalServicesEndpoint { get; set; }

        /// <summary>
        /// Creates an entry in the activity log.
        /// </summary>
        /// <param name="action">The action is registered</param>
        /// <param name="streamId">Id of the stream on which the action takes place</param>
        /// <param name="argument">Argument for the action</param>
        public static void Log(int affiliationId, ActivityAction action, Guid streamId, LoggableObjectType objectType, string argument = null)
        {
            // When disabled the call returns at once, even if no endpoint is set.
            if (RemoteActivityLogger.enabled)
            {
                // Checked only when enabled, so a missing endpoint surfaces on the first real log
                // call.
                if (string.IsNullOrEmpty(InternalServicesEndpoint))
                    throw new InvalidOperationException("InternalServicesEndpoint property must be set first.");

                // Machine and user are left null, so the instance id of this machine is recorded.
                RemoteActivityLogger.Log(affiliationId, InternalServicesEndpoint, streamId, objectType, action, argument);
            }
        }

        /// <summary>
        /// Creates an entry in the activity log on a remote WCF service
        /// </summary>
        /// <param name="webServer">The web server whose service tasks endpoint receives the entry</param>
        /// <param name="objectId">The id of the object the action takes place on</param>
        /// <param name="action">The action to appear in the activity log</param>
        /// <param name="argument">The arguments of the action (optional)</param>
        public static Guid? Log(int affiliationId, string webServer, Guid objectId, LoggableObjectType objectType, ActivityAction action, string argument = null, string machine = null, Guid? userId = null)
        {
            if (RemoteActivityLogger.enabled)
            {
                try
                {
                    // A new proxy is opened and disposed for every entry.
                    using (var clientEndpoint = UniDirectionalServiceProxy<IServiceTasksService>.CreateUsingUrl(ServiceLocations.FQDNWebServerServiceTasksEndpoint(webServer)))
                    {
                        // When no machine is given, the current compute instance id is sent.
                        return clientEndpoint.Channel.CreateLogEntry(affiliationId, objectId, objectType, action, argument, machine ?? InstanceMetadata.InstanceID, userId);
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and swallowed, so a logging failure never reaches the
                    // caller and null is returned.
                    LoggerLib.Logger.Error(e, "Failed to log the action {0} on object {1} {2} on the server.", action, objectId, objectType);
                }
            }

            return null;
        }

        private static LoggableObjectType GetObjectType(StreamType streamType)
        {
            // Primary, secondary and chat streams all log as streams; any other type throws.
            switch (streamType)
            {
                case StreamType.Primary:
                case StreamType.Secondary:
                case StreamType.Chat:
                    return LoggableObjectType.Stream;
                case StreamType.Attachment:
                    return LoggableObjectType.Attachment;
                default:
                    throw new ArgumentException("Unknown object type");
            }
        }

        private static bool enabled = true;
    }
}
