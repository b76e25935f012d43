using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;
using System.Runtime.InteropServices;
using Talmevel.Shared;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container object that represents a request for a transcription for a session.
    /// </summary>
    [PagingSettings(DefaultPageSize = 25, MaxPageSize = 1000)]
    public class TranscriptionRequest : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TranscriptionRequest". The property TranscriptionProvider is an enum and
        /// shares its name with the TranscriptionProvider class.
        /// </summary>
        public static readonly string ClassName = typeof(TranscriptionRequest).Name;

        /// <summary>
        /// The company handling this request.
        /// </summary>
        public TranscriptionProviderType TranscriptionProvider { get; set; }
        /// <summary>
        /// The Date/Time the transcript was received
        /// </summary>
        public DateTime? TranscriptReceived { get; set; }
        /// <summary>
        /// The Date/Time the request was created
        /// </summary>
        public DateTime? RequestCreated { get; set; }
        /// <summary>
        /// The Date\Time the last status check occurred
        /// </summary>
        public DateTime? LastProviderUpdate { get; set; }
        /// <summary>
        /// The Date/Time the request was sent to the provider
        /// </summary>
        public DateTime? RequestSent { get; set; }
        /// <summary>
        /// Returns an error message if the request fails
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Returns the status of the transcription request
        /// </summary>
        public TranscriptionStatus RequestStatus { get; set; }
        
        /// <summary>
        /// The name of the provider instance 
        /// </summary>
        public string TranscriptionProviderInstanceName { get; set; }
        /// <summary>
        /// The type of provider (e.g. 3Play)
        /// </summary>
        public string TranscriptionProviderTypeName { get; set; }
        /// <summary>
        /// The langauge of the transcript
        /// </summary>
        public ContentLanguage? Language { get; set; }
        /// <summary>
        /// The service level for this transcript
        /// </summary>
        public string ServiceLevel { get; set; }
        /// <summary>
        /// The name of the person who requested this transcript
        /// </summary>
        public string RequesterName { get; set; }
        /// <summary>
        /// Plain text status message from the caption transcription provider
        /// </summary>
        public string StatusMessage { get; set; }
        /// <summary>
        /// The length of the session as reported by the provider
        /// </summary>
        public string SessionLength { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison of model.TypeName. A null model throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        /// <summary>
        /// Sets the TypeName. Every timestamp is nullable, so a null means that step has not
        /// occurred. SessionLength is free text reported by the provider.
        /// </summary>
        public TranscriptionRequest() : base(ClassName) { }
    }

}
