using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Runtime = System.Runtime.Serialization;
using Talmevel.Server.Services;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Processing result for the MediaPackaging backend task.
    /// </summary>
    [Serializable]
    public class MediaPackagingCoreProcessingResult : BackendTaskProcessingResult
    {
        /// <summary>
        /// Gets or sets the session id of the packaged stream.
        /// </summary>
        [DataMember]
        public Guid SessionID { get; set; }
        /// <summary>
        /// Gets or sets the media streams.
        /// </summary>
        [DataMember]
        public MediaStream[] MediaStreams { get; set; }
        /// <summary>
        /// Gets or sets the event targets.
        /// </summary>
        [DataMember]
        public PackagerEventTarget[] EventTargets { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaPackagingCoreProcessingResult" /> class.
        /// </summary>
        public MediaPackagingCoreProcessingResult() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaPackagingCoreProcessingResult" /> class.
        /// </summary>
        /// <param name="sessionId">The ID of the session that was packaged.</param>
        /// <param name="mediaStreams">The media streams that were packaged.</param>
        /// <param name="eventTargets">The event targets for the results.</param>
        public MediaPackagingCoreProcessingResult(Guid sessionId, MediaStream[] mediaStreams, PackagerEventTarget[] eventTargets)
        {
            // Values are stored without checks, and the arrays are kept by reference.
            this.SessionID = sessionId;
            this.MediaStreams = mediaStreams;
            this.EventTargets = eventTargets;
        }
    }
}
