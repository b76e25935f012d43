using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// The JSON post body expected by the remote recorder webrtc/connectorServerLocal action.
    /// </summary>
    public class WebRtcSdpOfferPostData
    {
        /// <summary>
        /// The session description document, as defined by the session description protocol (SDP) standard.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("SessionDescription", Description = "The session description document, as defined by the Session Description Protocol (SDP) standard.")]
        public string SessionDescription { get; set; }

        /// <summary>
        /// Default constructor for deserialization
        /// </summary>
        public WebRtcSdpOfferPostData(){}

        /// <summary>
        /// Constructor used for populating with test data
        /// </summary>
        public WebRtcSdpOfferPostData(string sessionDescription)
            : this()
        {
            // Kept for building instances with a known session description; deserialization goes
            // through the parameterless constructor instead, which this one chains to first.
            this.SessionDescription = sessionDescription;
        }
    }
}
