using System.Collections.Generic;
using Talmevel.Data.Public.Attributes;
namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents list of ICE candidates from the remote recorder WebRTC API.
    /// </summary>
    public class WebRtcIceCandidates
    {
        /// <summary>
        /// Gets or sets the list of ICE candidates.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public List<WebRtcIceCandidate> Candidates { get; set; }

        /// <summary>
        /// A WebRtcIceCandidates default constructor.
        /// </summary>
        public WebRtcIceCandidates() { }

        /// <summary>
        /// A WebRtcIceCandidates constructor.
        /// </summary>
        public WebRtcIceCandidates(List<WebRtcIceCandidate> candidates)
        {
            // The caller's list is stored without a copy, so adding to it afterwards changes this
            // object. Null is kept as null, and a default-constructed instance has a null list,
            // not an empty one.
            this.Candidates = candidates;
        }
    }
}
