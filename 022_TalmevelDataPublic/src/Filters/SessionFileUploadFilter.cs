namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// API filter for session presentation file uploads.
    /// </summary>
    public class SessionFileUploadFilter
    {
        /// <summary>
        /// The session target for this HLS request. valid target types are Sesssions and Folders.
        /// Target usage example
        /// Session: "Sessions/{0987e636-b8b7-40a4-802a-afcd018f55dd}"
        /// Folder: "Folders/{0987e636-b8b7-40a4-802a-afcd018f55dd}"
        /// <see cref="QueryResourceHelper"/> can be used to construct the session target filter.
        /// </summary>
        public string Target { get; set; }
    }
}
