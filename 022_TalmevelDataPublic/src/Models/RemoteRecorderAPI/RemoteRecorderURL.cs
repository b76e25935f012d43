using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A URL that can be used by the remote recorder to upload a recording and inform us of progress - basically a (location, purpose) pair 
    /// </summary>
    public class RemoteRecorderURL
    {
        /// <summary>
        /// Gets or sets the type of URL that is being associated with the remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderURLType URLType { get; set; }

        /// <summary>
        /// Gets or sets the actual URL - must be a well formed URL
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("URL", Description="Must be a well formed URL")]
        public string URL { get; set; }
    }
}
