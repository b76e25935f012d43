namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// DriveFolder holds metadata properties of a folder.
    /// </summary>
    public class DriveFolder
    {
        /// <summary>
        /// The number of children in the folder.
        /// </summary>
        public int childCount { get; set; }
    }
}
