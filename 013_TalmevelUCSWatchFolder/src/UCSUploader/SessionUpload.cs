namespace Talmevel.UCSUploader
{
    using System;
    using Talmevel.Data.Core.Models;

    /// <summary>
    /// The upload of one session of a UCS folder: its manifest, the session made for it on the server and whether
    /// all its files arrived (Complete) or not (Pending).
    /// </summary>
    public class SessionUpload
    {
        public SessionUpload(string manifestPath)
        {
            ManifestPath = manifestPath;
            State = UploadStatus.Pending;
        }

        public string ManifestPath { get; }

        public Guid SessionID { get; set; }

        public UploadStatus State { get; set; }
    }
}
