/*
 * Carries one ICE candidate line with the index of the media section it belongs to, and can pull
 * every candidate out of an SDP text.
 */
using System;
using System.Collections.Generic;
using Talmevel.Common;

namespace Talmevel.Media.Common.Data.WebRtc.V1.Messages
{
    public class IceCandidateMessage : IWebRtcMessage
    {
        public string Candidate;
        public uint Index;

        public MessageType MessageType => MessageType.IceCandidate;

        public IceCandidateMessage()
        {

        }

        public IceCandidateMessage(string candidate, uint index)
        {
            Candidate = candidate;
            Index = index;
        }

        public static List<IceCandidateMessage> ParseFromSessionDescription(string sdp)
        {
            ChkArg.IsNotNullOrWhiteSpace(sdp, "sdp");
            var result = new List<IceCandidateMessage>();

            // Splitting on both CR and LF and dropping empty entries handles CRLF and LF line
            // endings alike.
            String[] sdpLines = sdp.Trim().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            uint mediaLineCount = 0;
            foreach (String line in sdpLines)
            {
                // Each m= line opens a new media section, and a candidate's index is the
                // zero-based count of sections seen so far; a candidate after the second m= line
                // gets index 1.
                if (line.StartsWith("m="))
                {
                    mediaLineCount++;
                }
                else if (line.StartsWith("a=candidate"))
                {
                    // A candidate before any m= line is rejected here, since mediaLineCount - 1 on
                    // a uint would otherwise wrap.
                    ChkExpect.IsLessThan(
                        (uint)0,
                        mediaLineCount,
                        "The document defined an ICE candidate before any m= line.");
                    IceCandidateMessage messages =
                        new IceCandidateMessage(
                            line.Substring(2).Trim(),
                            mediaLineCount - 1);
                    result.Add(messages);
                }
            }
            return result;
        }
    }
}
