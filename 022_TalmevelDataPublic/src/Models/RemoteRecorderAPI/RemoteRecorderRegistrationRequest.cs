using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Registration request sent when a remote recorder is first initialized and the cleint ID/secret corresponding this remote recorder are unknown to the local agent
    /// </summary>
    public class RemoteRecorderRegistrationRequest
    {
        /// <summary>
        /// Gets or sets the machine unique identifier. 
        /// This value must be persistent past reboots and updates so that the remote recorder can be properly identified in the future
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("MachineUniqueIdentifier", Description = "Static, non-changing value uniquely identifing this remote recorder")]
        public string MachineUniqueIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the version of the remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("RecorderVersion", Description = "Must be in the format of \"Vendor.Product.Major.Minor.Servicing\"")]
        public string RecorderVersion { get; set; }

        /// <summary>
        /// Gets or sets the build version of the remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("RecorderBuild", Description = "Vendor specfic build version. Format is up to the vendor but must be less than 255 characters")]
        public string RecorderBuild { get; set; }

        /// <summary>
        /// Gets or sets the capabilities of this recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Capabilities", Description = "Capabilities of this recorder. Options include: screencapture, slidecapture, highlightmousecursor, capturesystemaudio, 1080p, devicetemplates")]
        public string[] Capabilities { get; set; }

        /// <summary>
        /// Gets or sets the description of this remote recorder - the name users will see
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Description", Description = "Description of this remote recorder - the name presented to users")]
        public string Description { get; set; }
    }
}
