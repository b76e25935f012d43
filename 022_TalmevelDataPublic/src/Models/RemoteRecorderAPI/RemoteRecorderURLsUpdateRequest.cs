using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Represents a URL update to a remote recorder
    /// </summary>
    public class RemoteRecorderURLsUpdateRequest
    {
        /// <summary>
        /// Gets or sets the URLs that should be associated this remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("URL", Description = "The URLs to associate with this remote recorder. A maximum of 10 can be provided")]
        public RemoteRecorderURL[] URLs { get; set; }
    }
}
