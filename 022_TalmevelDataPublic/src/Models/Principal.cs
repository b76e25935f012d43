using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a principle, either a User or Group that roles are applied to.
    /// </summary>
    [DataContract]
    public class Principal
    {
        /// <summary>
        /// Gets or sets name of the group
        /// </summary>
        [DataMember]
        public string GroupName { get; set; }
        
        /// <summary>
        /// Gets or sets type of group, only applicab
        /// </summary>
        [DataMember]
        public GroupType? GroupType { get; set; }

        /// <summary>
        /// Gets or sets the provider of the group
        /// </summary>
        [DataMember]
        public string GroupProviderName { get; set; }

        /// <summary>
        /// Gets or sets unique identifier of the Principal, either user ot group (server)
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Id", Description = "The unique id that represents this principal.")]
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the user or group that identifies the principal.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        [PublicModelDocumentation("Name", Description = "The name of this principal.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets type of principal for this object
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        [PublicModelDocumentation("Type", Description = "Type of the principal, either a user or group.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public PrincipalType Type { get; set; }

        /// <summary>
        /// Gets or sets the internal type of principal for this object
        /// </summary>
        [DataMember]
        public PrincipalType TypeInternal { get; set; }

        /// <summary>
        /// Gets or sets User's Email
        /// </summary>
        [DataMember]
        public string UserEmail { get; set; }

        /// <summary>
        /// Gets or sets User's First Name
        /// </summary>
        [DataMember]
        public string UserFirstName { get; set; }

        /// <summary>
        /// Gets or sets User's Last Name
        /// </summary>
        [DataMember]
        public string UserLastName { get; set; }

        /// <summary>
        /// Gets or sets User's Username
        /// </summary>
        [DataMember]
        public string UserName { get; set; }
    }
}
