using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing MeetingIntegrationEntitySessionGroupMapping for External Providers
    /// </summary>
    public class MeetingIntegrationEntitySessionGroupMappingCreate : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(MeetingIntegrationEntitySessionGroupMappingCreate).Name; //Maintain Backwards Compatibility

        /// <summary>
        /// MeetingIntegrationEntity Link for mapping, such as Team ID in Teams
        /// </summary>
        public Guid MeetingIntegrationEntityPublicId { get; set; }

        /// <summary>
        /// Destination Session Group
        /// </summary>
        public Guid SessionGroupPublicId { get; set; }

        /// <summary>
        /// The literal value to match against if the mapping type is based on a string comparison.
        /// </summary>
        public string MatchValue { get; set; }

        /// <summary>
        /// Mapping type for the meeting integration entity session group mapping
        /// </summary>
        public MeetingIntegrationEntitySessionGroupMappingType MappingType { get; set; }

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
