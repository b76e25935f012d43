namespace Talmevel.WebRtc.Janus.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Janus participant information.
    /// </summary>
    public class JanusParticipant
    {
        /// <summary>
        /// Gets or sets the participant id.
        /// </summary>
        public int ParticipantId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the participant is a publisher.
        /// </summary>
        public bool IsPublisher { get; set; }

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        public IDictionary<string, string> ExtendedProperties { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusParticipant" /> class.
        /// </summary>
        public JanusParticipant()
        {
            // Created empty so callers can add entries without a null check; assigning null
            // through the setter brings the null case back.
            this.ExtendedProperties = new Dictionary<string, string>();
        }
    }
}
