using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for session referenced in Delegate Access summary
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class SessionAccessItem : AccessItem
    {
        /// <summary>
        /// Built from typeof(Session), not this class, so the value is "Session". Both the base
        /// type name and IsTypeName therefore match Session models as well as these items.
        /// </summary>
        public static readonly string ClassName = typeof(Session).Name;

        /// <summary>
        /// Registers the item under ClassName, which is "Session", as shown above.
        /// </summary>
        public SessionAccessItem()
            : base(ClassName)
        {
        }

        /// <summary>
        /// URL to access session in an active Talmevel session
        /// </summary>
        public string ViewerUri { get; set; }
        /// <summary>
        /// HTML tag that corresponds to the session
        /// </summary>
        public string EmbedViewerTag { get; set; }
        /// <summary>
        /// Indicates whether this session is audio-only
        /// </summary>
        public bool IsAudioOnly { get; set; }
        /// <summary>
        /// Indicates whether this session is recording and unwatchable
        /// </summary>
        public bool IsFinishedRecording { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case- and culture-insensitive comparison against "Session". A null typeName returns
        /// false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws before any comparison is made.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
