namespace Talmevel.WebRtc.Janus.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Janus room information.
    /// </summary>
    public class JanusRoom
    {
        /// <summary>
        /// Gets or sets room number.
        /// </summary>
        public int RoomNumber { get; set; }

        /// <summary>
        /// Gets or sets type of room.
        /// </summary>
        public JanusRoomType RoomType { get; set; }

        /// <summary>
        /// Gets or sets the uri endpoint of janus server.
        /// </summary>
        public string Endpoint { get; set; }

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        public IDictionary<string, string> ExtendedProperties { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusRoom" /> class.
        /// </summary>
        public JanusRoom()
        {
            // The dictionary is created up front so callers can add entries without a null check;
            // the setter can still replace it with null.
            this.ExtendedProperties = new Dictionary<string, string>();
        }
    }
}
