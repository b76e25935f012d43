namespace Talmevel.WebRtc.Janus.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Janus forwarder.
    /// </summary>
    public class JanusForwarder
    {
        /// <summary>
        /// Gets or sets the publisher id.
        /// </summary>
        public int PublisherId { get; set; }

        /// <summary>
        /// Gets the stream information.
        /// </summary>
        public IList<JanusForwarderStream> Streams { get; private set; }

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        public IDictionary<string, string> ExtendedProperties { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusForwarder" /> class.
        /// </summary>
        public JanusForwarder()
        {
            // Streams has a private setter, so callers fill this one list in place rather than
            // assigning a new one.
            this.Streams = new List<JanusForwarderStream>();
            // Created empty so callers can add entries without a null check, though the public
            // setter allows null.
            this.ExtendedProperties = new Dictionary<string, string>();
        }
    }
}
