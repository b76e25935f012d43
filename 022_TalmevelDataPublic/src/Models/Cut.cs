using Talmevel.Data.Public.Attributes;
using System;
using System.Linq;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing Cut information
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Cut : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model
        /// </summary>
        public static readonly string ClassName = typeof(Cut).Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public Cut() : base(ClassName)
        { }

        /// <summary>
        /// Public ID of the session the cut exists in
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Public ID of the target (folder or session) this cut refers to
        /// </summary>
        public Guid TargetId { get; set; }

        /// <summary>
        /// Type of the target (Folder or Session) this cut refers to.
        /// </summary>
        public string TargetType { get; set; }

        /// <summary>
        /// Cut start time, in milliseconds from start of the session
        /// </summary>
        public long Start { get; set; }

        /// <summary>
        /// Cut duration, in milliseconds
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, so "cut" and "CUT" both match. A null typeName returns
            // false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The model must not be null, because its TypeName is read directly.
            return IsTypeName(model.TypeName);
        }
    }
}
