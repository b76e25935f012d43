/*
 * Models a site as one object holding its name, installation configuration, folders and users, all
 * kept in the inherited property store through Get and Set under the keys in PropertyNames. The
 * Folders and Users lists are marked as one end of a relation whose other end is the Folder_Site
 * or User_Site property on each element. Validate adds a single rule to the base checks: a site
 * must have an Installation.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Folders;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using Talmevel.Shared.ObjectModel.V1.Validation;

namespace Talmevel.Shared.ObjectModel.V1
{
    [TalmevelObject(TalmevelObjectType.Site)]
    [DataContract(IsReference=true)]
    public class Site : TalmevelObject
    {
        public static class PropertyNames
        {
            public const string Name = "Site_Name";
            /// <summary>
            /// Paired through RelatedPropertyName with Folder_Site, so both strings must stay in
            /// step when either is renamed.
            /// </summary>
            public const string Folders = "Site_Folders";
            public const string Installation = "Site_Installation";
            /// <summary>
            /// Paired with User_Site in the same way that Folders is paired with Folder_Site.
            /// </summary>
            public const string Users = "Site_Users";
        }

        /// <summary>
        /// Folders for this installation
        /// </summary>
        [Volatile(PropertyNames.Folders, RelatedPropertyName = "Folder_Site")]
        public IList<Folder> Folders
        {
            get
            {
                return Get<IList<Folder>>(PropertyNames.Folders);
            }
            set
            {
                Set<IList<Folder>>(PropertyNames.Folders, value);
            }
        }

        /// <summary>
        /// Configuration for the Talmevel server
        /// </summary> 
        [Volatile(PropertyNames.Installation)]
        public Installation Installation
        {
            get
            {
                return Get<Installation>(PropertyNames.Installation);
            }
            set
            {
                Set<Installation>(PropertyNames.Installation, value);
            }
        }

        /// <summary>
        /// Site name
        /// </summary>
        [Volatile(PropertyNames.Name)]
        public string Name
        {
            get
            {
                return Get<string>(PropertyNames.Name);
            }
            set
            {
                Set(PropertyNames.Name, value);
            }
        }

        /// <summary>
        /// Users in the installation
        /// </summary>
        [Volatile(PropertyNames.Users, RelatedPropertyName = "User_Site")]
        public IList<User> Users
        {
            get
            {
                return Get<IList<User>>(PropertyNames.Users);
            }
            set
            {
                Set<IList<User>>(PropertyNames.Users, value);
            }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            // Name, Folders and Users get no check here, so a site with them null still passes as
            // long as the base checks and the Installation check pass.
            base.Validate(validationHelper);
            validationHelper.IsNotNull(PropertyNames.Installation);
        }
    }
}
