using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Models.Changes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for session changes
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class SessionChangeSet : UpdateModel
    {
        /// <summary>
        /// Evaluates to "SessionChangeSet"; the constructor passes it to the base as the type name.
        /// </summary>
        public static readonly string ClassName = typeof(SessionChangeSet).Name;

        /// <summary>
        /// Gives each change set the "SessionChangeSet" type name, which is what IsType checks for.
        /// </summary>
        public SessionChangeSet()
            : base(ClassName)
        {
        }

        /// <summary>
        /// The id of the session being updated
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Replace cuts by filename provided
        /// </summary>
        public Cut[] CutsToReplace { get; set; }

        /// <summary>
        /// Transcode video media by filename provided
        /// </summary>
        public Stream[] StreamsToUpdate { get; set; }

        /// <summary>
        /// Delete slide decks provided
        /// </summary>
        public SlideDeck[] SlideDecksToDelete { get; set; }

        /// <summary>
        /// Events to be added to the session
        /// </summary>
        public Event[] EventsToAdd { get; set; }

        /// <summary>
        /// Events to be updated in the session
        /// </summary>
        public Event[] EventsToUpdate { get; set; }

        /// <summary>
        /// Events to be deleted from the session
        /// </summary>
        public Event[] EventsToDelete { get; set; }

        /// <summary>
        /// Question list revisions to be saved as new revisions on their associated question lists
        /// </summary>
        public QuestionList[] QuestionListRevisions { get; set; }

        /// <summary>
        /// Ids of question lists to be deleted
        /// </summary>
        public Guid[] QuestionListIdsToDelete { get; set; }

        /// <summary>
        /// Edits to the session's media streams
        /// </summary>
        public StreamChanges StreamChanges { get; set; }

        /// <summary>
        /// Edits to the session's session references
        /// </summary>
        public SessionReferenceChanges SessionReferences { get; set; }

        /// <summary>
        /// Gets or sets the name of the new video owner.
        /// </summary>
        public string OwnerName { get; set; }

        /// <summary>
        /// OwnerName will be preferred over ownerId if both are valid
        /// </summary>
        public Guid? OwnerId { get; set; }

        /// <summary>
        /// Gets or sets whether to normalize the audio levels.
        /// </summary>
        public bool NormalizeVolume { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive match on "SessionChangeSet". A null typeName gives false, never an
        /// exception.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Reads model.TypeName directly, so the model must not be null.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
