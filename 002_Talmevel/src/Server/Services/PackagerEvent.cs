using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The packager event.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PackagerEvent
    {
        /// <summary>
        /// The database ID of the event.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The event's sequence number.
        /// </summary>
        [DataMember]
        public int SequenceNumber;

        /// <summary>
        /// The time of the event, relative to the start of the session.
        /// </summary>
        [DataMember]
        public double Time;

        /// <summary>
        /// The absolute number of seconds of the event.
        /// </summary>
        [DataMember]
        public double? AbsoluteSeconds { get; set; }

        /// <summary>
        /// A caption describing the event (e.g. slide text).
        /// </summary>
        [DataMember]
        public string Caption;

        /// <summary>
        /// Additional data associated with the event (e.g. presentation notes).
        /// </summary>
        [DataMember]
        public string Data;

        /// <summary>
        /// Compares two captioned events by their time.
        /// </summary>
        /// <param name="x">The first event.</param>
        /// <param name="y">The second event.</param>
        /// <returns>Negative if the first precedes the second.</returns>
        public static Int32 CompareByTime(PackagerEvent x, PackagerEvent y)
        {
            // Orders by Time only; SequenceNumber, AbsoluteSeconds and ID play no part. Events at
            // the same Time compare equal, so an unstable sort such as Array.Sort may reorder
            // them. A NaN Time compares equal to any value. Neither argument may be null.
            if (x.Time > y.Time)
            {
                return 1;
            }
            else if (x.Time < y.Time)
            {
                return -1;
            }

            return 0;
        }
    }
}
