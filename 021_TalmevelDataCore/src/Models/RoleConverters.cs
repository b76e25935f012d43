using System;
using Talmevel.Data;
using Talmevel.Data.Public.Models;
using PublicSecurableType = Talmevel.Data.Public.Models.SecurableType;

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
        public static AclRoleType ConvertToAclRoleType(this SystemDefaultRole? systemDefaultRole)
        {
            // A null role maps to None, the same result as an unrecognised value.
            if (systemDefaultRole != null)
            {
                switch (systemDefaultRole.Value)
                {
                    case SystemDefaultRole.Administrator:
                    // Remote recorder roles collapse into the general roles, so converting back
                    // needs the securable type to recover them.
                    case SystemDefaultRole.RemoteRecorderAdministator:
                        return AclRoleType.Administrator;
                    case SystemDefaultRole.Creator:
                    case SystemDefaultRole.DropboxCreator:
                    case SystemDefaultRole.RemoteRecorderCreator:
                        return AclRoleType.Creator;
                    case SystemDefaultRole.Publisher:
                        return AclRoleType.Publisher;
                    case SystemDefaultRole.UploadService:
                        return AclRoleType.UploadService;
                    case SystemDefaultRole.Viewer:
                    case SystemDefaultRole.DropboxViewer:
                        return AclRoleType.Viewer;
                    case SystemDefaultRole.FolderViewerWithLinkView:
                        return AclRoleType.ViewerWithLink;
                    case SystemDefaultRole.SessionViewerWithLinkView:
                        return AclRoleType.ViewerWithLink;
                    case SystemDefaultRole.Videographer:
                        return AclRoleType.Videographer;
                    case SystemDefaultRole.DepartmentAdministrator:
                        return AclRoleType.DepartmentAdministrator;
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
                // This package maps to Viewer, not Creator, despite its name.
                case SystemDefaultRolePackage.SessionCreatorViaDropbox:
                    return AclRoleType.Viewer;
                case SystemDefaultRolePackage.UploadService:
                    return AclRoleType.UploadService;
                case SystemDefaultRolePackage.Videographer:
                    return AclRoleType.Videographer;
                case SystemDefaultRolePackage.Administrator:
                    return AclRoleType.Administrator;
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
        public static SystemDefaultRole? ConvertToSystemDefault(this AclRoleType aclRoleType, PublicSecurableType? securableType)
        {
            switch (aclRoleType)
            {
                case AclRoleType.Administrator:
                    // A null securable type compares unequal here, so it yields the general
                    // Administrator role.
                    return securableType == PublicSecurableType.RemoteRecorder
                        ? SystemDefaultRole.RemoteRecorderAdministator
                        : SystemDefaultRole.Administrator;
                case AclRoleType.Creator:
                    return securableType == PublicSecurableType.RemoteRecorder
                        ? SystemDefaultRole.RemoteRecorderCreator
                        : SystemDefaultRole.Creator;
                case AclRoleType.Viewer:
                    return SystemDefaultRole.Viewer;
                case AclRoleType.Videographer:
                    return SystemDefaultRole.Videographer;
                case AclRoleType.ViewerWithLink:
                    // Link viewing only has a role for deliveries and folders; any other or null
                    // securable type gives null.
                    switch (securableType)
                    {
                        case PublicSecurableType.Delivery:
                        case PublicSecurableType.PlaylistDelivery:
                            return SystemDefaultRole.SessionViewerWithLinkView;
                        case PublicSecurableType.Folder:
                            return SystemDefaultRole.FolderViewerWithLinkView;
                        default:
                            return null;
                    }
                case AclRoleType.Publisher:
                    return SystemDefaultRole.Publisher;
                case AclRoleType.UploadService:
                    return SystemDefaultRole.UploadService;
                case AclRoleType.DepartmentAdministrator:
                    return SystemDefaultRole.DepartmentAdministrator;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the internal SecurableType, where folder-link packages key on SessionGroup rather
        /// than Folder.
        /// </summary>
        public static SystemDefaultRolePackage? ConvertToSystemDefaultRolePackage(this AclRoleType aclRoleType, SecurableType? securableType)
        {
            switch (aclRoleType)
            {
                case AclRoleType.Administrator:
                    return securableType == SecurableType.RemoteRecorder
                        ? SystemDefaultRolePackage.RemoteRecorderAdministator
                        : SystemDefaultRolePackage.Administrator;
                case AclRoleType.Creator:
                    return securableType == SecurableType.RemoteRecorder
                        ? SystemDefaultRolePackage.RemoteRecorderCreator
                        : SystemDefaultRolePackage.Creator;
                case AclRoleType.Viewer:
                    return SystemDefaultRolePackage.Viewer;
                case AclRoleType.Videographer:
                    return SystemDefaultRolePackage.Videographer;
                case AclRoleType.ViewerWithLink:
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
                    // Unlike ConvertToAclRoleType for packages, which has no
                    // DepartmentAdministrator case, so this does not round-trip.
                    return SystemDefaultRolePackage.DepartmentAdministrator;
                default:
                    return null;
            }
        }
    }
}
