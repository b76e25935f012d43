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
                    return AccessRoleType.EditAccessEntries;

                case Permission.RemoteRecorderEditConfiguration:
                    return AccessRoleType.EditConfiguration;

                case Permission.RemoteRecorderEditSchedule:
                    return AccessRoleType.EditSchedule;

                // Note the enumerate permission maps to the enumerate role, not the information
                // viewer role.
                case Permission.RemoteRecorderCreatorEnumerate:
                    return AccessRoleType.Enumerate;

                case Permission.RemoteRecorderPreview:
                    return AccessRoleType.Preview;

                case Permission.RemoteRecorderReceiveNotifications:
                    return AccessRoleType.ReceiveRemoteRecorderNotifications;

                case Permission.RemoteRecorderRecord:
                    return AccessRoleType.Record;

                case Permission.RemoteRecorderViewInfo:
                    return AccessRoleType.ViewInfo;

                case Permission.RemoteRecorderViewSchedule:
                    return AccessRoleType.ViewSchedule;

                case Permission.RemoteRecorderViewScheduleDetails:
                    return AccessRoleType.ViewScheduleDetails;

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
