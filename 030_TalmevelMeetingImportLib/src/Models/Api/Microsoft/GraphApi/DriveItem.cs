using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// Based on https://learn.microsoft.com/en-us/graph/api/resources/driveitem?view=graph-rest-1.0
    ///
    /// This object doesn't support $select in the query params, so it's not super useful as-is.
    /// The media, mediaSource, media.mediaSource and source properties are only valid in GET operations.
    ///
    /// It's not valid as an input to the POST /me/drive/root/children endpoint. The name field collides.
    /// </summary>
    public class DriveItem
    {
        /// <summary>
        /// The unique identifier of the item within the Drive.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// The name of the item.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Date and time of last modification.
        /// </summary>
        public System.DateTime lastModifiedDateTime { get; set; }

        /// <summary>
        /// User who last modified the item.
        /// </summary>
        public IdentitySet lastModifiedBy { get; set; }

        /// <summary>
        /// Date and time of creation.
        /// </summary>
        public System.DateTime createdDateTime { get; set; }

        /// <summary>
        /// User who created the item.
        /// </summary>
        public IdentitySet createdBy { get; set; }

        /// <summary>
        /// Size of this item on the drive, in bytes.
        /// </summary>
        public long size { get; set; }

        /// <summary>
        /// URL that displays the resource in the browser.
        /// </summary>
        public string webUrl { get; set; }

        /// <summary>
        /// Parent information, if the item has a parent.
        /// </summary>
        public ItemReference parentReference { get; set; }

        /// <summary>
        /// Source.Application.PlatformApplication.DisplayName can be used to identify the device that uploaded the file.
        /// </summary>
        public DriveItemSource source { get; set; }

        /// <summary>
        /// Media.MediaSource.ContentCategory can be used for screening out unrelated MP4s.
        /// </summary>
        public DriveItemMedia media { get; set; }

        /// <summary>
        /// File metadata, if it is a file and not a folder. Always null for folders.
        /// </summary>
        public DriveItemFile file { get; set; }

        /// <summary>
        /// Download URL, if it is a file. Currently short-lived, so best used in the same day we receive the response.
        /// </summary>
        [JsonProperty(PropertyName = "@microsoft.graph.downloadUrl")]
        public string downloadUrl { get; set; }

        /// <summary>
        /// Folder metadata, if the item is a folder. Always null for files.
        /// </summary>
        public DriveFolder folder { get; set; }
    }
}
