using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Class describing an error the remote recorder has encountered
    /// </summary>
    public class RemoteRecorderError
    {
        /// <summary>
        /// Gets or sets the severity - how severe is this error
        /// </summary>
        [PublicModelDocumentation("Severity", Description = "Error severity, must be a value other than Invalid")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderErrorSeverity Severity { get; set; }

        /// <summary>
        /// Gets or sets the error type - what type of error is this
        /// </summary>
        [PublicModelDocumentation("ErrorType", Description = "Error category, must be a value other than Invalid")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderErrorType ErrorType { get; set; }

        /// <summary>
        /// Gets or sets the error code - a vendor-specific error code
        /// </summary>
        [PublicModelDocumentation("ErrorCode", Description = "Vendor-specific error code")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the message - human readable error message
        /// </summary>
        [PublicModelDocumentation("Message", Description = "Error message with a maximum length of 250 characters")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the session id that this error is associated with, if any
        /// </summary>
        [PublicModelDocumentation("AssociatedSessionId", Description = "If this error is associated with a session, which session")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? AssociatedSessionId { get; set; }
    }
}
