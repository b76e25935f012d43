namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// File holds file-specific information for a drive item that represents a file.
    /// </summary>
    public class DriveItemFile
    {
        /// <summary>
        /// The MIME type for the file. This is determined by logic on the server and might not be the value provided when the file was uploaded.
        /// </summary>
        public string mimeType { get; set; }
    }
}
