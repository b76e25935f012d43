using System;
using System.Web;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Email is 0, so an unset field maps by email first, then username.
    /// </summary>
    public enum UserMappingType
    {
        /// <summary>
        /// The default value, maps email first and then username if that doesn't return a user. Used by Zoom import
        /// </summary>
        Email,
        /// <summary>
        /// Maps to username only
        /// </summary>
        UserName
    }

    /// <summary>
    /// Descriptions are shown text; Basic is 0 and described as not implemented.
    /// </summary>
    public enum ZoomImportStreamExperienceLevel
    {
        [EnumDescription(Description = "Not Implemented: Offers single stream import only")]
        Basic,
        [EnumDescription(Description = "Single Primary and Secondary streams imported")]
        Standard,
        [EnumDescription(Description = "Multiple Primary and Secondary streams will possibly be imported")]
        Premium
    }
}
