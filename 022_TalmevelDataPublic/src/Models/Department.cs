using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing Department information
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Department : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(Department).Name;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Department() : base(Department.ClassName)
        { }

        /// <summary>
        /// PublicID of the Folder
        /// </summary>
        public Guid FolderId { get; set; }

        /// <summary>
        /// URL of the present logo image for the department
        /// </summary>
        public string WebLogoUrl { get; set; }

        /// <summary>
        /// Accent color of the present logo for the department, in HTML RGB format '#xxxxxx', or null
        /// </summary>
        public string AccentColor { get; set; }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, Department.ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return Department.IsTypeName(model.TypeName);
        }
    }
}
