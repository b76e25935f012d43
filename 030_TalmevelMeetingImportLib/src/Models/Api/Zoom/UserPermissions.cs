using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// Return value of zoom api/v2/users/{userId}/permissions
    /// </summary>
    public class UserPermissions
    {
        /// <summary>
        /// String value for the permissions associated with the user
        /// <see href="https://marketplace.zoom.us/docs/api-reference/zoom-api/users/userpermission#samples"/>
        /// API currently only contains a practical example of the dashboard_view_all_meetings_export.
        /// </summary>
        public List<string> permissions { get; set; }
    }
}
