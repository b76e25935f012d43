/*
 * SDP offer or answer with its text and a Trickle flag that defaults to true.
 */
using Newtonsoft.Json;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    public class JsepData
    {
        public string Sdp;
        public JsepTransmissionType Type;
        /// <summary>
        /// Neither constructor sets this, so it stays true unless changed afterwards.
        /// </summary>
        public bool Trickle = true;

        public JsepData()
        {
        }

        public JsepData(JsepTransmissionType type, string sdp)
        {
            Type = type;
            Sdp = sdp;
        }
    }
}
