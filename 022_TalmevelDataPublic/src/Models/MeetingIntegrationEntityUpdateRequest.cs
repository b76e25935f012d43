using System;
using NJsonSchema.Annotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object to use when updating the MeetingIntegrationEntityModel
    /// </summary>
    public class MeetingIntegrationEntityUpdateRequest : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(MeetingIntegrationEntityUpdateRequest).Name;

        /// <summary>
        /// Gets or sets the id of the meeting integration entity
        /// </summary>
        public Guid MeetingIntegrationEntityPublicId { get; set; }

        /// <summary>
        /// Gets or sets the default session group public id of the meeting integration entity
        /// </summary>
        public Guid? DefaultSessionGroupPublicId { get; set; }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, and a null typeName returns false.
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
