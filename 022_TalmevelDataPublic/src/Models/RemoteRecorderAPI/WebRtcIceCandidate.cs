using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents an ICE candidate item from the remote recorder WebRTC API.
    /// </summary>
    public class WebRtcIceCandidate
    {
        /// <summary>
        /// Gets or sets the 0-based index of the candidate in the list.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public uint Index { get; set; }

        /// <summary>
        /// Gets or sets the serialized JSON representation of the ICE candidate sent by the sender.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Candidate { get; set; }

        /// <summary>
        /// A WebRtcIceCandidate default constructor.
        /// </summary>
        public WebRtcIceCandidate() { }

        /// <summary>
        /// A WebRtcIceCandidate constructor.
        /// </summary>
        public WebRtcIceCandidate(uint index, string candidate)
        {
            // The index is a uint and 0-based, so negative values cannot be represented. Nothing
            // here checks that indexes are unique or in sequence.
            this.Index = index;
            this.Candidate = candidate;
        }
    }
}
