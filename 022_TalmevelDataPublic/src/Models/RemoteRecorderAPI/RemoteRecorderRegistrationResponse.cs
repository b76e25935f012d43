using System;
using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Response to a registration request, indicating success or failure of the operation
    /// </summary>
    public class RemoteRecorderRegistrationResponse : APIError
    {
        /// <summary>
        /// Gets or sets a unique persistent identifier that corresponds to this connected remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid RemoteRecorderPublicId { get; set; }

        /// <summary>
        /// Gets or sets the client key if registration was successful
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid ClientKey { get; set; }

        /// <summary>
        /// Gets or sets the client secret if registration was successful
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string ClientSecret { get; set; }
    }
}
