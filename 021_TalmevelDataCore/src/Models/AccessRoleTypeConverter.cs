using System;
using System.Collections.Generic;

using Talmevel.Data;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Convert between AccessRoleType and other equivalent concepts
    /// </summary>
    public static class AccessRoleTypeConverter
    {
        /// <summary>
        /// Converts the passed Permission to its equivelant AccessRoleType.  Returns null if the Permission does not have an equivelant AccessRoleType.
        /// </summary>
        /// <param name="permission"> Permission to convert to AccessRoleType.</param>
        /// <returns> The equivelant AccessRoleType to the Permission passed.  Returns null if no such equivelant exists</returns>
        public static AccessRoleType? PermissionToAccessRoleType(Permission permission)
        {
            // Only remote recorder permissions have a role equivalent; every other permission maps
            // to null.
            switch (permission)
            {
                case Permission.RemoteRecorderEditAccessEntries:
                    return AccessRoleType.RemoteRecorderAdministator;

                case Permission.RemoteRecorderEditConfiguration:
                    return AccessRoleType.RemoteRecorderCreator;

                case Permission.RemoteRecorderEditSchedule:
                    return AccessRoleType.RemoteRecorderScheduleEditor;

                // Note the enumerate permission maps to the viewer role, not the information
                // viewer role.
                case Permission.RemoteRecorderCreatorEnumerate:
                    return AccessRoleType.RemoteRecorderViewer;

                case Permission.RemoteRecorderPreview:
                    return AccessRoleType.RemoteRecorderPreview;

                case Permission.RemoteRecorderReceiveNotifications:
                    return AccessRoleType.RemoteRecorderNotificationReceiver;

                case Permission.RemoteRecorderRecord:
                    return AccessRoleType.RemoteRecorderRecorder;

                case Permission.RemoteRecorderViewInfo:
                    return AccessRoleType.RemoteRecorderInformationViewer;

                case Permission.RemoteRecorderViewSchedule:
                    return AccessRoleType.RemoteRecorderScheduleViewer;

                case Permission.RemoteRecorderViewScheduleDetails:
                    return AccessRoleType.RemoteRecorderScheduleGroupViewer;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts out of the enumerables passed.  Outputs an enumerable of those Permissions that have an equivelant AccessRoleType
        /// </summary>
        /// <param name="permissions"> Input enumerable of Permissions to convert.</param>
        /// <returns> An enumerable of a subset of the AccessRoleTypes corresponding to the passed Permissions.  Will only return AccessRoleTypes which have a equivelant Permission</returns>
        public static List<AccessRoleType> PermissionsToAccessRoleTypes(IEnumerable<Permission> permissions)
        {
            // Unmapped permissions are dropped, so the result may be shorter than the input or
            // empty; duplicate permissions give duplicate roles.
            List<AccessRoleType> accessRoleTypes = new List<AccessRoleType>();
            foreach (var permission in permissions)
            {
                var accessRoleType = PermissionToAccessRoleType(permission);
                if (accessRoleType.HasValue)
                {
                    accessRoleTypes.Add(accessRoleType.Value);
                }
            }
            return accessRoleTypes;
        }

    }
}
