using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;
using System.ComponentModel.DataAnnotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a session referenced inside a playlist
    /// A playlist is itself a session
    /// </summary>
    public class SessionReference : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "SessionReference"; the constructor passes it to the base as the type name.
        /// </summary>
        public static readonly string ClassName = typeof(SessionReference).Name;

        /// <summary>
        /// Error key strings. Code that matches them compares the text, so renaming either value
        /// changes what callers see.
        /// </summary>
        public const string CreateReferenceCopySourcePermissionError = "CreateReferenceCopySourcePermissionError";
        public const string CreateReferenceCopyTargetPermissionError = "CreateReferenceCopyTargetPermissionError";

        /// <summary>
        /// Sets the TypeName to "SessionReference", which is what IsType checks for.
        /// </summary>
        public SessionReference()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Id of Session that is referenced in this playlist
        /// </summary>
        public Guid ReferencedSessionId { get; set; }
        /// <summary>
        /// Name of Session that is referenced in this playlist
        /// </summary>
        public string ReferencedSessionName { get; set; }
        /// <summary>
        /// Duration of referenced session
        /// </summary>
        public double? ReferencedSessionDuration { get; set; }
        /// <summary>
        /// Name of the directory that the referenced session is under
        /// </summary>
        public string ReferencedSessionFolderName { get; set; }
        /// <summary>
        /// Relative URI to view referenced session in Talmevel Viewer
        /// </summary>
        public string ReferencedSessionViewerUri { get; set; }

        /// <summary>
        /// Start time for this referenced session
        /// </summary>
        public long Start { get; set; }
        /// <summary>
        /// Display order for referenced sessions
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// The playlist that this session belongs to
        /// </summary>
        public Session HostSession { get; set; }
        /// <summary>
        /// The type of session referenced. 
        /// </summary>
        public SessionReferenceType Type { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison against "SessionReference". A null argument yields false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws NullReferenceException when TypeName is read.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }

    /// <summary>
    /// The parameters for creating an auto-updating session reference "copy"
    /// </summary>
    public class SessionReferenceCopyCreate
    {
        /// <summary>
        /// Creates a session reference copy of the source
        /// </summary>
        public SessionReferenceCopyCreate() { }

        /// <summary>
        /// Creates a session reference copy of the source
        /// </summary>
        /// <param name="sourceSessionId">the id of the session to create a reference copy of</param>
        /// <param name="targetFolderId">the folder to create the reference in</param>
        /// <param name="name">name for the created reference</param>
        public SessionReferenceCopyCreate(Guid sourceSessionId, Guid targetFolderId, string name)
        {
            // Name may be null, since the property is documented as optional. The two ids are
            // stored as given, with no check for Guid.Empty.
            Name = name;
            // No check is made that the source differs from the target folder or that either id
            // exists.
            SourceSessionId = sourceSessionId;
            TargetFolderId = targetFolderId;
        }

        /// <summary>
        /// The id of the session to create a reference copy of.
        /// </summary>
        public Guid SourceSessionId { get; set; }

        /// <summary>
        /// The id of the folder to create the reference in.
        /// </summary>
        public Guid TargetFolderId { get; set; }

        /// <summary>
        /// The optional name of the session.
        /// </summary>
        public string Name { get; set; }
    }
}
