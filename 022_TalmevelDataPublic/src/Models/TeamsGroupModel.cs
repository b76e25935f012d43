using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a Teams Group which maps to a Talmevel Person Group
    /// </summary>
    public class TeamsGroupModel : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TeamsGroupModel". The parameterless constructor does not pass it to the
        /// base.
        /// </summary>
        public static readonly string ClassName = typeof(TeamsGroupModel).Name;

        /// <summary>
        /// Leaves the base type name unset here, so IsType only succeeds if TypeName is assigned
        /// elsewhere.
        /// </summary>
        public TeamsGroupModel() {}

        /// <summary>
        /// Unique identifier assigned by Microsoft Teams
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// Name of the group assigned at creation
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Description of the group associated with Group
        /// </summary>
        public string GroupDescription { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison against "TeamsGroupModel". A null argument returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Throws when model is null.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
