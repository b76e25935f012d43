/*
 * Translates, through extension methods, between the internal AclRoleType and two other role
 * vocabularies: the public SystemDefaultRole and SystemDefaultRolePackage. Going into AclRoleType,
 * several source roles collapse onto one value, and unknown or null input gives AclRoleType.None.
 * Going out of AclRoleType, the securable type picks between variants, and roles without a
 * counterpart give null. The mappings are not inverses of each other, so a value converted out and
 * back need not return unchanged.
 */
using System;
using Talmevel.Data;
using Talmevel.Data.Public.Models;
using PublicSecurableType = Talmevel.Data.Public.Models.SecurableType;
using PublicSystemDefaultRole = Talmevel.Data.Public.Models.SystemDefaultRole;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Provides functionality to convert public.models to AclRoleType
    /// </summary>
    public static class RoleConverters
    {
        /// <summary>
        /// Converts SystemDefaultRole public models to AclRole type
        /// </summary>
        /// <param name="systemDefaultRole">Public model for a Role</param>
        /// <returns>Converted AclRole</returns>
        public static AclRoleType ConvertToAclRoleType(this PublicSystemDefaultRole? systemDefaultRole)
        {
            // A null role takes the same path as an unmapped one and yields AclRoleType.None, so
            // callers cannot tell missing input from an unknown role.
            if (systemDefaultRole != null)
            {
                switch (systemDefaultRole.Value)
                {
                    // Remote recorder variants collapse onto the general role, so the securable
                    // type is lost here and must come from elsewhere when converting back.
                    case PublicSystemDefaultRole.Administrator:
                    case PublicSystemDefaultRole.RemoteRecorderAdministrator:
                        return AclRoleType.Administrator;
                    case PublicSystemDefaultRole.Creator:
                    case PublicSystemDefaultRole.SessionCreatorViaDropbox:
                    case PublicSystemDefaultRole.RemoteRecorderCreator:
                        return AclRoleType.Creator;
                    case PublicSystemDefaultRole.Publisher:
                        return AclRoleType.Publisher;
                    case PublicSystemDefaultRole.UploadService:
                        return AclRoleType.UploadService;
                    case PublicSystemDefaultRole.Viewer:
                    case PublicSystemDefaultRole.DropboxViewer:
                        return AclRoleType.Viewer;
                    // Folder and session link-viewer roles both become ViewerWithLink;
                    // ConvertToSystemDefault needs the securable type to split them again.
                    case PublicSystemDefaultRole.FolderViewerWithLink:
                        return AclRoleType.ViewerWithLink;
                    case PublicSystemDefaultRole.SessionViewerWithLink:
                        return AclRoleType.ViewerWithLink;
                    case PublicSystemDefaultRole.Videographer:
                        return AclRoleType.Videographer;
                    case PublicSystemDefaultRole.DepartmentAdministrator:
                        return AclRoleType.DepartmentAdministrator;
                    // Any value not listed, including values outside the enum's named members,
                    // yields None rather than an exception.
                    default:
                        return AclRoleType.None;
                }
            }

            return AclRoleType.None;
        }

        /// <summary>
        /// Converts a role package to AclRoleType
        /// </summary>
        /// <param name="rolePackage">IRolePackage</param>
        /// <returns>Converted AclRole</returns>
        public static AclRoleType ConvertToAclRoleType(this SystemDefaultRolePackage rolePackage)
        {
            // This overload has no DepartmentAdministrator case, unlike the public-role overload
            // above, so that package gives AclRoleType.None even though
            // ConvertToSystemDefaultRolePackage produces it.
            switch (rolePackage)
            {
                case SystemDefaultRolePackage.Creator:
                    return AclRoleType.Creator;
                case SystemDefaultRolePackage.Viewer:
                    return AclRoleType.Viewer;
                case SystemDefaultRolePackage.FolderViewerWithLink:
                    return AclRoleType.ViewerWithLink;
                case SystemDefaultRolePackage.Publisher:
                    return AclRoleType.Publisher;
                case SystemDefaultRolePackage.DropboxViewer:
                    return AclRoleType.Viewer;
                case SystemDefaultRolePackage.SessionViewerWithLink:
                    return AclRoleType.ViewerWithLink;
                // SessionCreatorViaDropbox maps to Viewer here, whereas the public role of the
                // same name maps to Creator in the overload above.
                case SystemDefaultRolePackage.SessionCreatorViaDropbox:
                    return AclRoleType.Viewer;
                case SystemDefaultRolePackage.UploadService:
                    return AclRoleType.UploadService;
                case SystemDefaultRolePackage.Videographer:
                    return AclRoleType.Videographer;
                case SystemDefaultRolePackage.Administrator:
                    return AclRoleType.Administrator;
                // Both remote recorder packages fold into the general Administrator and Creator
                // roles.
                case SystemDefaultRolePackage.RemoteRecorderAdministator:
                    return AclRoleType.Administrator;
                case SystemDefaultRolePackage.RemoteRecorderCreator:
                    return AclRoleType.Creator;
                default:
                    return AclRoleType.None;
            }
        }

        /// <summary>
        /// Converts AclRoleType to SystemDefaultRole
        /// </summary>
        /// <param name="aclRoleType">Role Type to be converted</param>
        /// <param name="securableType">The Securable type of the ACL entry</param>
        /// <returns>The corresponding SystemDefaultRole</returns>
        public static PublicSystemDefaultRole? ConvertToSystemDefault(this AclRoleType aclRoleType, PublicSecurableType? securableType)
        {
            // Returns null for roles with no public counterpart, including None.
            switch (aclRoleType)
            {
                // For example, Administrator with RemoteRecorder gives
                // RemoteRecorderAdministrator, while a null or any other securable type gives
                // plain Administrator, since null never equals RemoteRecorder.
                case AclRoleType.Administrator:
                    return securableType == PublicSecurableType.RemoteRecorder
                        ? PublicSystemDefaultRole.RemoteRecorderAdministrator
                        : PublicSystemDefaultRole.Administrator;
                case AclRoleType.Creator:
                    return securableType == PublicSecurableType.RemoteRecorder
                        ? PublicSystemDefaultRole.RemoteRecorderCreator
                        : PublicSystemDefaultRole.Creator;
                case AclRoleType.Viewer:
                    return PublicSystemDefaultRole.Viewer;
                case AclRoleType.Videographer:
                    return PublicSystemDefaultRole.Videographer;
                case AclRoleType.ViewerWithLink:
                    // Only Session, Playlist and Folder resolve a link-viewer role; a null or
                    // other securable type yields null.
                    switch (securableType)
                    {
                        case PublicSecurableType.Session:
                        case PublicSecurableType.Playlist:
                            return PublicSystemDefaultRole.SessionViewerWithLink;
                        case PublicSecurableType.Folder:
                            return PublicSystemDefaultRole.FolderViewerWithLink;
                        default:
                            return null;
                    }
                case AclRoleType.Publisher:
                    return PublicSystemDefaultRole.Publisher;
                case AclRoleType.UploadService:
                    return PublicSystemDefaultRole.UploadService;
                case AclRoleType.DepartmentAdministrator:
                    return PublicSystemDefaultRole.DepartmentAdministrator;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Mirrors ConvertToSystemDefault but takes SecurableType rather than the
        /// PublicSecurableType alias, whose member names differ, and returns a role package; roles
        /// without a package give null.
        /// </summary>
        public static SystemDefaultRolePackage? ConvertToSystemDefaultRolePackage(this AclRoleType aclRoleType, SecurableType? securableType)
        {
            switch (aclRoleType)
            {
                case AclRoleType.Administrator:
                    // Administrator with RemoteRecorder gives RemoteRecorderAdministator; null or
                    // any other type gives Administrator.
                    return securableType == SecurableType.RemoteRecorder
                        ? SystemDefaultRolePackage.RemoteRecorderAdministator
                        : SystemDefaultRolePackage.Administrator;
                case AclRoleType.Creator:
                    return securableType == SecurableType.RemoteRecorder
                        ? SystemDefaultRolePackage.RemoteRecorderCreator
                        : SystemDefaultRolePackage.Creator;
                // Viewer maps to the plain Viewer package, so DropboxViewer and
                // SessionCreatorViaDropbox, which map in as Viewer, do not come back out.
                case AclRoleType.Viewer:
                    return SystemDefaultRolePackage.Viewer;
                case AclRoleType.Videographer:
                    return SystemDefaultRolePackage.Videographer;
                case AclRoleType.ViewerWithLink:
                    // Delivery and PlaylistDelivery give the session link package and SessionGroup
                    // gives the folder one; any other or null securable type yields null.
                    switch (securableType)
                    {
                        case SecurableType.Delivery:
                        case SecurableType.PlaylistDelivery:
                            return SystemDefaultRolePackage.SessionViewerWithLink;
                        case SecurableType.SessionGroup:
                            return SystemDefaultRolePackage.FolderViewerWithLink;
                        default:
                            return null;
                    }
                case AclRoleType.Publisher:
                    return SystemDefaultRolePackage.Publisher;
                case AclRoleType.UploadService:
                    return SystemDefaultRolePackage.UploadService;
                case AclRoleType.DepartmentAdministrator:
                    return SystemDefaultRolePackage.DepartmentAdministrator;
                default:
                    return null;
            }
        }
    }
}
