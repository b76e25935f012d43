using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// Links a Zoom session to its account and providers.
    /// </summary>
    public class ZoomExternalInfo
    {
        // The Zoom session ID (also referred to as uuid depending on API version)
        public string ZoomSessionId { get; set; }

        // The Zoom account ID
        public string AccountId { get; set; }

        // The Talmevel Zoom provider ID
        public int ExternalZoomProviderId { get; set; }

        // The Talmevel external provider ID
        public int ExternalProviderId { get; set; }
        
        // The Talmevel external provider public ID
        public Guid ExternalProviderPublicId { get; set; }
    }
}
