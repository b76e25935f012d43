using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// An event of a stream in the editor (a slide, a transcript line, a stream's own extent, ...), timed in seconds.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class EventData : TimedObject
    {
        /// <summary>
        /// Property name of <see cref="SequenceNumber"/>.
        /// </summary>
        public const string SequenceNumberProperty = nameof(SequenceNumber);

        private int? sequenceNumber;

        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        [DataMember]
        public EventTargetType EventType { get; set; }

        /// <summary>
        /// Gets or sets the position of the event in its stream, by which distribute streams order their events.
        /// </summary>
        [DataMember]
        public int? SequenceNumber
        {
            get
            {
                return this.sequenceNumber;
            }
            set
            {
                if (this.sequenceNumber != value)
                {
                    this.sequenceNumber = value;
                    this.NotifyPropertyChanged(SequenceNumberProperty);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the event is a line of a transcript.
        /// </summary>
        public bool IsTranscriptType
        {
            get
            {
                return this.EventType == EventTargetType.Transcript
                    || this.EventType == EventTargetType.MachineTranscript
                    || this.EventType == EventTargetType.UserCreatedTranscript;
            }
        }
    }
}
