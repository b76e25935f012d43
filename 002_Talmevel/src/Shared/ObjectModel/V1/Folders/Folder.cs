using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Projects;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Talmevel.Shared.ObjectModel.V1.Folders
{
    /// <summary>
    /// Represents a single user defined folder that groups a set of sessions and project.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Folder)]
    public class Folder : UserCreatedObject
    {
        /// <summary>
        /// Keys are prefixed with "Folder_" so they stay unique across the shared property store.
        /// </summary>
        public static class PropertyNames
        {
            public const string Description = "Folder_Description";
            public const string Name = "Folder_Name";
            public const string ParentFolder = "Folder_ParentFolder";
            public const string Projects = "Folder_Projects";
            public const string Sessions = "Folder_Sessions";
            public const string Site = "Folder_Site";
            public const string SubFolders = "Folder_SubFolders";
        }

        /// <summary>
        /// A user-supplied description of the folder.
        /// </summary>
        [Volatile(PropertyNames.Description)]
        public string Description
        {
            get { return Get<string>(PropertyNames.Description); }
            set { Set(PropertyNames.Description, value); }
        }

        /// <summary>
        /// The name of this folder.
        /// </summary>
        [Volatile(PropertyNames.Name)]
        public string Name
        {
            get { return Get<string>(PropertyNames.Name); }
            set { Set(PropertyNames.Name, value); }
        }

        /// <summary>
        /// The folder that contains this folder, or null if it is a root-level folder.
        /// </summary>
        [Volatile(PropertyNames.ParentFolder, RelatedPropertyName = PropertyNames.SubFolders)]
        public Folder ParentFolder
        {
            get { return Get<Folder>(PropertyNames.ParentFolder); }
            set { Set(PropertyNames.ParentFolder, value); }
        }

        /// <summary>
        /// The projects that are stored in this folder.
        /// </summary>
        [Volatile(PropertyNames.Projects, RelatedPropertyName = Project.PropertyNames.Folder)]
        public IList<Projects.Project> Projects
        {
            get { return Get<IList<Projects.Project>>(PropertyNames.Projects); }
            set { Set(PropertyNames.Projects, value); }
        }

        /// <summary>
        /// The sessions that are stored in this folder.
        /// </summary>
        [Volatile(PropertyNames.Sessions, RelatedPropertyName = Session.PropertyNames.Folder)]
        public IList<Session> Sessions
        {
            get { return Get<IList<Session>>(PropertyNames.Sessions); }
            set { Set(PropertyNames.Sessions, value); }
        }

        /// <summary>
        /// The site where sessions in this folder are hosted.
        /// </summary>
        [Volatile(PropertyNames.Site, RelatedPropertyName = Site.PropertyNames.Folders)]
        public Site Site
        {
            get { return Get<Site>(PropertyNames.Site); }
            set { Set(PropertyNames.Site, value); }
        }

        /// <summary>
        /// The folders that are contained within this folder.
        /// </summary>
        [Volatile(PropertyNames.SubFolders, RelatedPropertyName = PropertyNames.ParentFolder)]
        public IList<Folder> SubFolders
        {
            get { return Get<IList<Folder>>(PropertyNames.SubFolders); }
            set { Set(PropertyNames.SubFolders, value); }
        }

        /// <summary>
        /// Verifies that the Name has a non-empty value and that a Site is assigned.
        /// </summary>
        /// <param name="validationHelper"></param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // A folder needs a non-empty name and a site. A null ParentFolder is valid and means a
            // root folder.
            base.Validate(validationHelper);

            validationHelper.String(PropertyNames.Name);
            validationHelper.IsNotNull(PropertyNames.Site);
        }
    }
}
