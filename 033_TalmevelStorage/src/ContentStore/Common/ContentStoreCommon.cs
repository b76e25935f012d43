namespace Talmevel.Storage.ContentStore.Common
{
    using global::Talmevel.Common;
    using global::Talmevel.Common.Helpers;
    using global::Talmevel.Settings;
    using global::Talmevel.Settings.LegacyXml;
    using global::Talmevel.Shared;
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// Object and operations to deal with an object in a Talmevel ContentStore
    /// </summary>
    public class ObjectInfo
    {
        /// <summary>
        /// If this object is a folder, which is an object created by tools like S3 Browser to mimic
        /// folders.
        /// </summary>
        public bool IsFolder { get; protected internal set; }

        /// <summary>
        /// If this object is a file
        /// </summary>
        public bool IsFile
        {
            get 
            { 
                return !this.IsFolder; 
            }
        }

        /// <summary>
        /// The key of the file
        /// </summary>
        public string ObjectKey { get; protected internal set; }

        /// <summary>
        /// The length of the file
        /// </summary>
        public long Length { get; protected internal set; }

        /// <summary>
        /// The last modified time in UTC of the file
        /// </summary>
        public DateTime? LastModified { get; protected internal set; }

        /// <summary>
        /// Initializes a new instance of the ObjectInfo class.
        /// </summary>
        /// <param name="objectKey">the key of this file</param>
        /// <param name="isFolder">if this is a folder.</param>
        /// <param name="length">the length of this file</param>
        /// <param name="lastModified">the time in UTC the file was last modified</param>
        public ObjectInfo(string objectKey, bool isFolder, long length, DateTime? lastModified)
        {
            // A folder must have a length of 0; any other value is rejected.
            if (isFolder)
            {
                ChkArg.AreEqual(0L, length, "Length of folder objects must be 0");
            }
            this.ObjectKey = objectKey;
            this.Length = length;
            this.LastModified = lastModified;
            this.IsFolder = isFolder;
        }

        /// <summary>
        /// Initializes a new instance of the ObjectInfo class with no time, as stores build it for folders.
        /// </summary>
        /// <param name="objectKey">the key of this object</param>
        /// <param name="isFolder">if this is a folder.</param>
        /// <param name="length">the length of this object</param>
        public ObjectInfo(string objectKey, bool isFolder, long length = 0) : this(objectKey, isFolder, length, null)
        {
        }
    }

    /// <summary>
    /// Contains information about one content store the web server needs to know to redirect files there
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Shared")]
    public class ContentStoreArguments
    {
        /// <summary>
        /// Initializes a new instance of the ContentStoreArguments class.
        /// </summary>
        [Obsolete("Used for serialization purposes only. Use static factory methods or initial values ctor instead", true)]
        public ContentStoreArguments()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ContentStoreArguments class.
        /// </summary>
        public ContentStoreArguments(
            int contentStoreId,
            string archiveRoot,
            string dataRoot,
            string downloadRoot,
            string logRoot,
            string webRoot,
            PreferredContentStoreType preferredContentStoreType,
            string username = null,
            string password = null,
            string profile = null,
            string region = null)
        {
            this.ContentStoreId = contentStoreId;
            this.ArchiveContentStoreRoot = archiveRoot;
            this.DataContentStoreRoot = dataRoot;
            this.DownloadContentStoreRoot = downloadRoot;
            this.LogStoreRoot = logRoot;
            this.WebContentStoreRoot = webRoot;
            this.PreferredContentStoreType = preferredContentStoreType;
            this.Username = username;
            this.Password = password;
            this.Profile = profile;
            this.Region = region;
        }

        /// <summary>
        /// Create a new ContentStoreArgumentsWithoutPassword from the given ContentStoreArguments
        /// without transferring the password.
        /// </summary>
        public static implicit operator ContentStoreArgumentsWithoutPassword(ContentStoreArguments arguments)
        {
            // A null input converts to null instead of throwing.
            ContentStoreArgumentsWithoutPassword contentStoreArgumentsWithoutPassword = null;
            if (arguments != null)
            {
                // Every field except Password is copied, so the converted object never carries a
                // password.
                contentStoreArgumentsWithoutPassword = new ContentStoreArgumentsWithoutPassword(
                    arguments.ContentStoreId,
                    arguments.ArchiveContentStoreRoot,
                    arguments.DataContentStoreRoot,
                    arguments.DownloadContentStoreRoot,
                    arguments.LogStoreRoot,
                    arguments.WebContentStoreRoot,
                    arguments.PreferredContentStoreType,
                    arguments.Username,
                    arguments.Profile,
                    arguments.Region);
            }

            return contentStoreArgumentsWithoutPassword;
        }

        /// <summary>
        /// Create a content store arguments from the given root folder.
        /// </summary>
        /// <param name="contentStoreId">The content store's id</param>
        /// <param name="contentStoreRoot">The content store's root path</param>
        /// <param name="preferredContentStoreType">The preferred content store type</param>
        /// <param name="username">The username</param>
        /// <param name="profile">The profile</param>
        /// <param name="region">The region</param>
        /// <returns>The created arguments</returns>
        public static ContentStoreArgumentsWithoutPassword CreateFromRootPath(
            int contentStoreId, 
            string contentStoreRoot,
            PreferredContentStoreType preferredContentStoreType,
            string username = null,
            string profile = null,
            string region = null)
        {
            // Each root is a lower-case subfolder named after the store type, for example
            // "<root>/archive" and "<root>/data".
            return new ContentStoreArgumentsWithoutPassword(
                        contentStoreId,
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Archive.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Data.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Downloads.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Logs.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Web.ToString().ToLowerInvariant()),
                        preferredContentStoreType,
                        username,
                        profile,
                        region);
        }

        /// <summary>
        /// Parse a content store arguments from a given xml and content store id.
        /// </summary>
        /// <param name="contentStoreId">The id to be used.</param>
        /// <param name="text">The text to be parsed</param>
        /// <returns>Created content store arguments object if text is non-null/whitespace, otherwise null</returns>
        public static ContentStoreArguments Parse(int contentStoreId, string text)
        {
            ContentStoreArguments contentStoreArguments = null;
            if (!string.IsNullOrWhiteSpace(text))
            {
                contentStoreArguments = TalmevelSerializer.Deserialize<ContentStoreArguments>(text);
                // ContentStoreId has no DataMember, so it is not in the serialized text and is set
                // here after deserialization.
                contentStoreArguments.ContentStoreId = contentStoreId;
            }

            return contentStoreArguments;
        }

        /// <summary>
        /// Parse content store arguments with xml element.
        /// </summary>
        /// <param name="contentStoreId">The content store Id that will be added to content store arguments</param>
        /// <param name="argsXml">The xml to parse.</param>
        /// <returns>Content Store arguments</returns>
        public static ContentStoreArguments Parse(int contentStoreId, XElement argsXml)
        {
            ContentStoreArguments contentStoreArguments = null;
            if (argsXml != null)
            {
                contentStoreArguments = TalmevelSerializer.Deserialize<ContentStoreArguments>(argsXml);
                // As with the text overload, the id is supplied by the caller because the XML does
                // not hold it.
                contentStoreArguments.ContentStoreId = contentStoreId;
            }

            return contentStoreArguments;
        }

        /// <summary>
        /// Gets a deep copy of this object
        /// </summary>
        public ContentStoreArguments DeepCopy()
        {
            // Only strings, an int and an enum are copied, so this copy shares no mutable state
            // with the original.
            return new ContentStoreArguments(
                this.ContentStoreId,
                this.ArchiveContentStoreRoot,
                this.DataContentStoreRoot,
                this.DownloadContentStoreRoot,
                this.LogStoreRoot,
                this.WebContentStoreRoot,
                this.PreferredContentStoreType,
                this.Username,
                this.Password,
                this.Profile,
                this.Region);
        }

        /// <summary>
        /// Gets or sets the data content store's root
        /// </summary>
        [DataMember]
        public string DataContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the log content store's root
        /// </summary>
        [DataMember]
        public string LogStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the credentials profile to use
        /// </summary>
        [DataMember]
        public string Profile { get; set; }

        /// <summary>
        /// Gets or sets the name of the AWS regions
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the content store should use the aws s3 sdk connection or not.
        /// </summary>
        [DataMember]
        public PreferredContentStoreType PreferredContentStoreType { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the content store should use the aws s3 sdk connection or not.
        /// </summary>
        [Obsolete("Use PreferredContentStoreType instead of this member")]
        [DataMember]
        public bool UseEc2 { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the web content store's root
        /// </summary>
        [DataMember]
        public string WebContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the archive 7 day hot content store root.
        /// </summary>
        [DataMember]
        public string ArchiveContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the archive long term cold storage content store root
        /// </summary>
        [DataMember]
        public string DownloadContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the id of the content store in question
        /// </summary>
        public int ContentStoreId { get; set; }
    }

    /// <summary>
    /// Same as ContentStoreArguments, but without the password value (to be safe, hopefully)
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Shared")]
    public class ContentStoreArgumentsWithoutPassword
    {
        /// <summary>
        /// Copy a ContentStoreArgumentsWithoutPassword into a ContentStoreArguments object (setting password equal to configured Default password)
        /// </summary>
        public static implicit operator ContentStoreArguments(ContentStoreArgumentsWithoutPassword arguments)
        {
            ContentStoreArguments contentStoreArguments = null;
            // Null converts to null.
            if (arguments != null)
            {
                contentStoreArguments = new ContentStoreArguments(
                    arguments.ContentStoreId,
                    arguments.ArchiveContentStoreRoot,
                    arguments.DataContentStoreRoot,
                    arguments.DownloadContentStoreRoot,
                    arguments.LogStoreRoot,
                    arguments.WebContentStoreRoot,
                    arguments.PreferredContentStoreType,
                    string.IsNullOrEmpty(SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ContentStoreUsernameOverride) ? arguments.Username : SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ContentStoreUsernameOverride,
                    SettingsProvider<global::Talmevel.Storage.ContentStore.Common.Settings>.Default.ContentStorePassword,
                    arguments.Profile,
                    arguments.Region);
            }

            return contentStoreArguments;
        }
        
        /// <summary>
        /// Create a content store arguments from the given root path.
        /// </summary>
        /// <param name="contentStoreId">The content store's id</param>
        /// <param name="contentStoreRoot">The root path of the content store</param>
        /// <param name="preferredContentStoreType">The preferred content store type</param>
        /// <param name="username">The username</param>
        /// <param name="profile">The profile</param>
        /// <param name="region">The customized aws region</param>
        /// <returns>The newly created arguments</returns>
        public static ContentStoreArgumentsWithoutPassword CreateFromRootPath(
            int contentStoreId,
            string contentStoreRoot,
            PreferredContentStoreType preferredContentStoreType,
            string username = null,
            string profile = null,
            string region = null)
        {
            return new ContentStoreArgumentsWithoutPassword(
                        contentStoreId,
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Archive.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Data.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Downloads.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Logs.ToString().ToLowerInvariant()),
                        PathHelpers.PathCombine(contentStoreRoot, ContentStoreType.Web.ToString().ToLowerInvariant()),
                        preferredContentStoreType,
                        username,
                        profile,
                        region);
        }

        /// <summary>
        /// Initializes a new instance of the ContentStoreArgumentsWithoutPassword class.
        /// </summary>
        [Obsolete("Used for serialization purposes only. Use static factory methods or initial values ctor instead", true)]
        public ContentStoreArgumentsWithoutPassword()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ContentStoreArgumentsWithoutPassword class.
        /// </summary>
        public ContentStoreArgumentsWithoutPassword(
            int contentStoreId,
            string archiveContentStoreRoot,
            string dataContentStoreRoot,
            string downloadContentStoreRoot,
            string logContentStoreRoot,
            string webContentStoreRoot,
            PreferredContentStoreType preferredContentStoreType,
            string username = null,
            string profile = null,
            string region = null)
        {
            // This type has no Password member, so nothing here can carry one.
            this.ContentStoreId = contentStoreId;
            this.DataContentStoreRoot = dataContentStoreRoot;
            this.PreferredContentStoreType = preferredContentStoreType;
            this.Username = username;
            this.WebContentStoreRoot = webContentStoreRoot;
            this.ArchiveContentStoreRoot = archiveContentStoreRoot;
            this.LogStoreRoot = logContentStoreRoot;
            this.DownloadContentStoreRoot = downloadContentStoreRoot;
            this.Profile = profile;
            this.Region = region;
        }

        /// <summary>
        /// Gets or sets the data content store's root
        /// </summary>
        [DataMember]
        public string DataContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the name of the credentials profile to use
        /// </summary>
        [DataMember]
        public string Profile { get; set; }

        /// <summary>
        /// Gets or sets the name of the AWS regions
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the content store should use the aws s3 sdk connection or not.
        /// </summary>
        [DataMember]
        public PreferredContentStoreType PreferredContentStoreType { get; set; }

        /// <summary>
        /// Gets or sets the log content store's root
        /// </summary>
        [DataMember]
        public string LogStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the content store should use the aws s3 sdk connection or not.
        /// </summary>
        [Obsolete("Use PreferredContentStoreType instead of this member")]
        [DataMember]
        public bool UseEc2 { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the web content store's root
        /// </summary>
        [DataMember]
        public string WebContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the archive 7 day hot content store root.
        /// </summary>
        [DataMember]
        public string ArchiveContentStoreRoot { get; set; }

        /// <summary>
        /// Gets or sets the archive long term cold storage content store root
        /// </summary>
        [DataMember]
        public string DownloadContentStoreRoot { get; set; }
        
        /// <summary>
        /// Gets the id of the content store in question
        /// </summary>
        public int ContentStoreId { get; }
    }

    /// <summary>
    /// Settings for the Content Store
    /// </summary>
    [FromAppConfig("Talmevel.Shared.Settings")]
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// Gets the password
        /// </summary>
        public string ContentStorePassword { get; private set; } = "";

        /// <summary>
        /// Gets the username override to use instead of the username specified in the Content Store Manager.
        /// </summary>
        public string ContentStoreUsernameOverride { get; private set; } = "";

        /// <summary>
        /// Gets the maximum number of file IO threads used when safely copying a file.
        /// </summary>
        public int MaxNumberFileIOThreads { get; private set; } = 2;

        /// <summary>Gets the set of file extensions that need to have bitrates decorated in the filename.  Any additional filetypes added here must have assoc code handle bitrates</summary>
        public string BitrateDecoratedFileTypes { get; private set; } = ".isma, .ismv, .m4a, .m4v, .panra, .panrv";

        /// <summary>
        /// The set of audio file types we see, that are websafe, that we can use for a transcription job
        /// </summary>
        public string ValidTranscriptionAudioFileTypes { get; private set; } = ".m4a, .panra, .mov, .avi, .isma, .wmv, .mp4";

        /// <summary>
        /// The set of audio file types we see, that are websafe, that we can use for a backend task
        /// </summary>
        public string ValidBackendAudioFileTypes { get; private set; } = ".mov, .avi, .isma, .wmv, .mp4, .m4a, .panra";

        /// <summary>
        /// The set of video file tyeps we see, that are websafe, that we can use for backend tasks
        /// </summary>
        public string ValidVideoBackendTypes { get; private set; } = ".mov, .avi, .ismv, .wmv, .mp4, .m4v, .panrv";
    }
}
