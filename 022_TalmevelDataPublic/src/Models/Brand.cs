/*
 * Holds a brand's affiliation, optional department, accent colour and logo URLs, and passes its
 * class name to the base constructor so that IsType and IsTypeName can recognise it.
 */
using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Brand : ModelBase<Guid>
    {
        public static readonly string ClassName = typeof(Brand).Name;

        public Brand() : base(ClassName)
        {

        }
        public Guid AffiliationId { get; set; }
        public Guid? DepartmentId { get; set; }
        public string AccentColor { get; set; }
        public string WebLogoUrl { get; set; }
        public string ViewerLogoUrl { get; set; }
        public string EmbedLogoUrl { get; set; }
        public string SquareLogoUrl { get; set; }
        public string FaviconUrl { get; set; }

        /// <summary>
        /// Matching ignores case and culture; a null name is never equal, so it returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Throws if model is null.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
    }
}
