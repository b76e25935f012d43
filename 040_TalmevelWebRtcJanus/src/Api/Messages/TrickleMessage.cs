/*
 * ICE trickle message that carries either a single Candidate or a list in Candidates.
 * GetCandidates joins both into one sequence, so callers need not check which one was filled.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Talmevel.WebRtc.Janus.Api.Messages;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class TrickleMessage : MessageBase
    {
        public IceCandidate Candidate;
        public List<IceCandidate> Candidates;

        public override MessageType Janus => MessageType.Trickle;

        /// <summary>
        /// The JsonProperty names give the exact camel-case keys sdpMid and sdpMLineIndex.
        /// </summary>
        public class IceCandidate
        {
            public string Candidate;
            [JsonProperty("sdpMid")]
            public string SdpMid;
            [JsonProperty("sdpMLineIndex")]
            public uint SdpMlineIndex;

            public IceCandidate()
            {
            }

            /// <summary>
            /// SdpMid is left null, so only the candidate text and the m-line index are sent.
            /// </summary>
            public IceCandidate(string candidate, uint index)
            {
                Candidate = candidate;
                SdpMlineIndex = index;
            }
        }

        public TrickleMessage()
        {
        }

        public TrickleMessage(IceCandidate candidate)
        {
            Candidate = candidate;
        }

        /// <summary>
        /// Sends a batch of candidates and sets no single Candidate.
        /// </summary>
        public TrickleMessage(List<IceCandidate> candidates, string token)
        {
            Candidates = candidates;
            Token = token;
        }

        /// <summary>
        /// Yields the single Candidate first, then each list entry, and skips whichever is null.
        /// For example, one Candidate and a list of two give three items, and both null gives an
        /// empty sequence. The sequence is built lazily, so it reads the fields at the time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<IceCandidate> GetCandidates()
        {
            if (Candidate != null)
            {
                yield return Candidate;
            }
            if (Candidates != null)
            {
                foreach (var candidate in Candidates)
                {
                    yield return candidate;
                }
            }
        }
    }
}
