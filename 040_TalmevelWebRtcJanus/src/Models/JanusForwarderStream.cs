namespace Talmevel.WebRtc.Janus.Models
{
    /// <summary>
    /// Janus forwarder stream.
    /// </summary>
    public class JanusForwarderStream
    {
        /// <summary>
        /// Gets or sets the stream id.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stream is audio. (If not, it's video.)
        /// </summary>
        /// <value>
        /// If stream is audio, returns true; otherwise false.
        /// </value>
        public bool IsAudio { get; set; }

        /// <summary>
        /// Gets or sets local IP address.
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets local port.
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// Gets or sets RTP payload type.
        /// </summary>
        public byte RtpPayloadType { get; set; }
    }
}
