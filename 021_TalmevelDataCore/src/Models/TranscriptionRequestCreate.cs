using System;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    public class TranscriptionRequestCreate
    {
        /// <summary>
        /// Affiliation this transcription request was requested for
        /// </summary>
        public int? AffiliationId { get; set; }

        /// <summary>
        /// PublicId of the requester
        /// </summary>
        public Guid? RequesterUserId { get; set; }
        /// <summary>
        /// UserKey of the requester
        /// </summary>
        public string RequesterUserName { get; set; }

        /// <summary>
        /// Public id of the stream being transcribed
        /// </summary>
        /// <remarks>
        /// Does not match the media filename.
        /// </remarks>
        public Guid StreamId { get; set; }

        /// <summary>
        /// Display name of the stream; the identity is StreamId.
        /// </summary>
        public string StreamName { get; set; }

        /// <summary>
        /// Identity of the media file that will be transcribed
        /// </summary>
        /// <remarks>
        /// This will match the media filename.
        /// InstanceId is the poor naming of this column
        /// </remarks>
        public Guid TranscriptionProviderInstanceId { get; set; }

        /// <summary>
        /// Identifier used to reference this media on remote servers, may be null if the provider does not use one.
        /// </summary>
        public string RemoteFolderName { get; set; }

        /// <summary>
        /// Determine whether the media will be the edited version of the video.
        /// </summary>
        public bool IsEditedMedia { get; set; }

        /// <summary>
        /// PublicId of the session containing the media being transcribed
        /// </summary>
        public Guid? SessionId { get; set; }

        /// <summary>
        /// Determine if the video from the stream should be used in addition to the Audio.
        /// </summary>
        public bool UseVideo { get; set; }

        /// <summary>
        /// Determines if a status callback should be created
        /// </summary>
        public bool UseStatusCallback { get; set; }

        /// <summary>
        /// ContentLanguage of the source media 
        /// </summary>
        public ContentLanguage? Language { get; set; }

        /// <summary>
        /// Determines whether the creation should delete all existing 
        /// transcriptionrequests associated with the given streamId
        /// </summary>
        public bool DeleteExisting { get; set; }
    }
}
