/*
 * Extends SessionGroup with per-item display and permission data in a nested property bag. The bag
 * exists from construction, so ItemProperties is non-null unless a caller sets it to null. Its
 * flags and links are plain values filled by whoever builds the item; DeliveryCount and
 * DepartmentId are nullable, so null means not set rather than zero or an empty id.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public class SessionGroupItem : SessionGroup
    {
        private SessionGroupItemExtendedProperties itemProperties = new SessionGroupItemExtendedProperties();

        public SessionGroupItemExtendedProperties ItemProperties
        {
            get
            {
                return this.itemProperties;
            }

            set
            {
                this.itemProperties = value;
            }
        }

        public class SessionGroupItemExtendedProperties
        {
            public bool IsDepartment { get; set; }

            public Guid? DepartmentId { get; set; }

            public bool HasAccessibleChildren { get; set; }

            public bool UserCanCreateFolders { get; set; }

            public bool UserCanCreateSessions { get; set; }

            public bool UserCanManageDepartmentSettings { get; set; }

            public bool UserCanEdit { get; set; }

            public bool UserHasEnumerateAccess { get; set; }

            public int? DeliveryCount { get; set; }

            public string FolderUrl { get; set; }

            public string EmbedUrl { get; set; }

            public string ShareSettingsUrl { get; set; }
        }
    }
}
