/*
 * Models one stream on an editing timeline. Its span is copied from the assigned Stream event, and
 * it holds a list of events plus a list of secondary segments stored relative to its own start;
 * ValidateSegments clears those segments for non-video streams. Change notifications from the
 * Stream object and from the Events and SecondarySegments collections first run a validation step
 * and are then re-raised from this object under the Stream, Events or SecondarySegments name.
 * Validation keeps events chained end to start and keeps segments non-overlapping, inside the
 * stream's span and at least the delivery minimum width. The Validating flag inherited from
 * TimedObject is shared by every validation path, so while one runs, the handlers skip
 * revalidating the changes it makes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// External object.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class StreamSource : TimedObject
    {
        #region Constants

        /// <summary>
        /// Property name of <see cref="JobId"/>.
        /// </summary>
        public const string JobIdProperty = nameof(JobId);
        /// <summary>
        /// Property name of <see cref="Filename"/>.
        /// </summary>
        public const string FilenameProperty = nameof(Filename);
        /// <summary>
        /// Property name of <see cref="Stream"/>.
        /// </summary>
        public const string StreamProperty = nameof(Stream);
        /// <summary>
        /// Property name of <see cref="Events"/>.
        /// </summary>
        public const string EventsProperty = nameof(Events);
        /// <summary>
        /// Property name of <see cref="SecondarySegments"/>.
        /// </summary>
        public const string SecondarySegmentsProperty = nameof(SecondarySegments);

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for JobId; null means no job id is set.
        /// </summary>
        private int? jobId;

        private string filename;

        /// <summary>
        /// The event whose Start and End define this source's span; while it is assigned, this
        /// object listens to its PropertyChanged, so the Stream setter must swap that subscription
        /// whenever this field changes.
        /// </summary>
        private EventData stream;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        [DataMember]
        public string Filename
        {
            get
            {
                return this.filename;
            }
            set
            {
                // Only an actual change raises a notification, so assigning the same name again
                // does not wake listeners.
                if (this.filename != value)
                {
                    this.filename = value;
                    this.NotifyPropertyChanged(FilenameProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember]
        public int? JobId
        {
            get
            {
                return this.jobId;
            }
            set
            {
                // Lifted comparison on int?: null against null counts as equal, and null against a
                // number counts as a change.
                if (this.jobId != value)
                {
                    this.jobId = value;
                    this.NotifyPropertyChanged(JobIdProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the stream type property.
        /// </summary>
        [DataMember]
        public Talmevel.Data.StreamType StreamType { get; set; }

        /// <summary>
        /// Gets or sets the stream.
        /// </summary>
        [DataMember]
        public EventData Stream
        {
            get
            {
                return this.stream;
            }
            set
            {
                // Reassigning the same instance does nothing, which also keeps the handler from
                // being subscribed twice.
                if (this.stream != value)
                {
                    // Unhook from the previous stream first, so that its later changes no longer
                    // move this source's Start and End.
                    if (this.stream != null)
                    {
                        this.stream.PropertyChanged -= this.Stream_PropertyChanged;
                    }

                    this.stream = value;

                    if (this.stream != null)
                    {
                        this.stream.PropertyChanged += this.Stream_PropertyChanged;
                    }

                    // Run the handler by hand so Start and End are copied from the new stream at
                    // once and a Stream notification is raised; with a null stream the times keep
                    // their old values.
                    this.Stream_PropertyChanged(this.stream, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        [DataMember]
        public ExtendedObservableCollection<EventData> Events { get; set; }

        /// <summary>
        /// Gets or sets the secondary segments.
        /// </summary>
        [DataMember]
        public ExtendedObservableCollection<SegmentData> SecondarySegments { get; set; }

        /// <summary>
        /// Gets or sets the histogram data.
        /// </summary>
        public byte[] HistogramData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this stream has impression scrubbing requested
        /// </summary>
        public bool ThumbnailsRequested { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="StreamSource"/> class.
        /// </summary>
        public StreamSource()
        {
            // Both collections are created before Initialize because InitializeInternal sets their
            // keys again and subscribes to their PropertyChanged events.
            this.Events = new ExtendedObservableCollection<EventData>(evnt => evnt.Start);
            this.SecondarySegments = new ExtendedObservableCollection<SegmentData>(segment => segment.Start);
            this.Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines if this object can have secondary segments.
        /// </summary>
        /// <returns>
        /// True if this object can have secondary segments, otherwise false.
        /// </returns>
        public bool CanHaveSecondarySegments()
        {
            // Only video streams accept secondary segments; for any other type ValidateSegments
            // clears them.
            return this.StreamType == Talmevel.Data.StreamType.Video;
        }

        /// <summary>
        /// Clone the object by creating a shallow copy.
        /// </summary>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        public StreamSource Clone()
        {
            // MemberwiseClone copies references, so the clone shares Stream, Events,
            // SecondarySegments and HistogramData with this instance, and the handlers attached to
            // those collections still call back into this instance, not the clone.
            return (StreamSource)this.MemberwiseClone();
        }

        /// <summary>
        /// Creates a secondary segment.
        /// </summary>
        /// <param name="start">The start of the segment.</param>
        /// <param name="end">The end of the segment.</param>
        public void CreateSecondarySegment(double start, double end)
        {
            if (this.CanHaveSecondarySegments())
            {
                // Input is in absolute timeline seconds and must lie inside this source's span;
                // when Start or End is null the comparison is false and nothing is added. Example:
                // a source spanning 10..70 given 20..30 stores a segment of 10..20.
                if (this.Start <= start && this.End >= end)
                {
                    SegmentData secondarySegment = new SegmentData
                    {
                        Start = start - this.Start,
                        End = end - this.Start,
                        PublicID = this.PublicID,
                        IsPrimary = false
                    };
                    this.SecondarySegments.Add(secondarySegment);
                    // Clamps the new segment against its neighbours and removes it if that leaves
                    // it empty.
                    this.ValidateSegments();
                }
            }
        }

        /// <summary>
        /// Cut the specified segment keeping the specified subsegment.
        /// </summary>
        /// <param name="segment">The segment to cut.</param>
        /// <param name="start">The start of the subsegment.</param>
        /// <param name="end">The end of the subsegment.</param>
        public void CutSegment(SegmentData segment, double start, double end)
        {
            // Converts the absolute cut range to offsets within this source; Start.Value throws if
            // Start is null.
            double relativeCutStart = start - this.Start.Value;
            double relativeCutEnd = end - this.Start.Value;

            // A cut edge within the minimum segment width of a segment edge counts as reaching it,
            // so no sliver narrower than that width is left behind.
            bool cutStartLessOrEqual = relativeCutStart <= segment.Start + DeliveryData.SegmentMinimumWidth.TotalSeconds;
            bool cutEndGreaterOrEqual = relativeCutEnd >= segment.End - DeliveryData.SegmentMinimumWidth.TotalSeconds;

            if (cutStartLessOrEqual && cutEndGreaterOrEqual)
            {
                this.SecondarySegments.Remove(segment);
            }
            else if (cutStartLessOrEqual)
            {
                // The cut covers the segment's beginning, so the kept part starts where the cut
                // ends.
                segment.Start = relativeCutEnd;
            }
            else if (cutEndGreaterOrEqual)
            {
                // The cut covers the segment's end, so the kept part ends where the cut starts.
                segment.End = relativeCutStart;
            }
            else
            {
                // The cut lies inside the segment, so it is split. Example: source Start 10 and
                // cut 30..40 give 20..30 relative, so a 0..60 segment becomes 0..20 plus a new
                // 30..60 segment with the same PublicID and IsPrimary.
                SegmentData newSegment = new SegmentData
                {
                    Start = relativeCutEnd,
                    End = segment.End,
                    PublicID = segment.PublicID,
                    IsPrimary = segment.IsPrimary
                };

                segment.End = relativeCutStart;

                this.SecondarySegments.Add(newSegment);

                // The added segment is checked against its neighbours and the span.
                this.ValidateSegments();
            }
        }

        #endregion

        #region Override/Overload Methods

        /// <summary>
        /// Initalize this instance.
        /// </summary>
        protected override void InitializeInternal()
        {
            // The key lambda reads StreamType whenever it is called rather than once here:
            // Distribute streams order events by SequenceNumber, and every other type orders them
            // by Start.
            this.Events.Initialize(evnt => this.StreamType == Talmevel.Data.StreamType.Distribute ?
                (double?)evnt.SequenceNumber : evnt.Start);
            this.SecondarySegments.Initialize(segment => segment.Start);
            this.Events.PropertyChanged += this.Events_PropertyChanged;
            this.SecondarySegments.PropertyChanged += this.SecondarySegments_PropertyChanged;
            // When reached from the constructor, Start and End are still null, so this returns
            // without changes.
            this.ValidateSegments();
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <param name="eventData">The event to validate.</param>
        public void Validate(EventData eventData = null)
        {
            // Reentrancy guard: setting event times below raises change notifications, and this
            // flag makes Events_PropertyChanged ignore them instead of validating again.
            if (this.Validating)
                return;
            this.Validating = true;
            this.Events.Sorting = true;
            if (eventData != null)
            {
                // The changed event is first given a non-negative length and, if it belongs to
                // this source, is kept within 0..Duration.
                if (eventData.End < eventData.Start)
                    eventData.End = eventData.Start;
                if (this.Events.Contains(eventData))
                {
                    if (eventData.Start < 0.0)
                        eventData.Start = 0.0;
                    if (eventData.End > this.Duration)
                        eventData.End = this.Duration;
                }
            }
            var eventsWithStart = this.Events.Where(evnt => evnt.Start.HasValue);
            // Events without a Start are left untouched; only known, non-transcript events take
            // part in the chaining below.
            var validEvents = eventsWithStart.Where(evnt => evnt.EventType != Data.EventTargetType.Unknown && !evnt.IsTranscriptType)
                        .OrderBy(evnt => evnt.Start).ToArray();
            // Each valid event lasts until the next one starts, and the last runs to this source's
            // Duration. Example: Duration 100 with starts 0, 30 and 55 gives ends 30, 55 and 100.
            for (int index = 1; index < validEvents.Length; ++index)
                validEvents[index - 1].End = validEvents[index].Start;
            if (validEvents.Any<EventData>())
                validEvents.Last().End = this.Duration;

            // Unknown-type and transcript events become zero-length markers at their Start.
            var invalidEvents = eventsWithStart.Except(validEvents).ToArray();
            for (int index = 0; index < invalidEvents.Length; ++index)
                invalidEvents[index].End = invalidEvents[index].Start;
            this.Validating = false;
            this.Events.Sorting = false;
            this.Events.Sort();
        }

        /// <summary>
        /// Validates the secondary segments.
        /// </summary>
        public void ValidateSegments()
        {
            // Needs a known span, because segment bounds are offsets from 0 to End minus Start.
            if (this.Validating || !this.Start.HasValue || !this.End.HasValue)
                return;
            try
            {
                this.Validating = true;
                if (!this.CanHaveSecondarySegments())
                {
                    if (this.SecondarySegments == null)
                        return;
                    this.SecondarySegments.Clear();
                }
                else
                {
                    if (this.SecondarySegments == null)
                        return;
                    double totalDuration = this.End.Value - this.Start.Value;
                    // Forward pass: each segment starts no earlier than the previous segment's
                    // already-clamped End and ends no later than the span. Example: span 50 with
                    // [0,20], [15,30], [45,60] becomes [0,20], [20,30], [45,50].
                    for (int index = 0; index < this.SecondarySegments.Count; ++index)
                    {
                        SegmentData segment = this.SecondarySegments[index];
                        double min = index > 0 ? Math.Max(this.SecondarySegments[index - 1].End.Value, 0.0) : 0.0;
                        if (segment.Start < min)
                            segment.Start = min;
                        if (segment.End > totalDuration)
                            segment.End = totalDuration;
                    }
                    // Backward pass removes segments left empty or inverted; going from the end
                    // keeps RemoveAt from shifting entries not yet checked. Example: [0,20]
                    // followed by [10,18] gives the second a start of 20, so it is removed.
                    for (int index = this.SecondarySegments.Count - 1; index >= 0; --index)
                    {
                        SegmentData secondarySegment = this.SecondarySegments[index];
                        if (secondarySegment.Start >= secondarySegment.End)
                            this.SecondarySegments.RemoveAt(index);
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns inside try, so this method never
                // leaves the shared flag set.
                this.Validating = false;
            }
        }

        #endregion

        #region Event Callback Methods

        private void Stream_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the Stream setter passes a null stream, sender is null and the cast yields
            // null.
            EventData eventData = sender as EventData;

            if (eventData != null)
            {
                // An event whose start has moved past its end is given zero length rather than a
                // negative one.
                if (eventData.Start > eventData.End)
                {
                    eventData.End = eventData.Start;
                }
            }

            // This source mirrors its Stream's span; each setter call raises its own time
            // notification plus a Duration notification.
            if (this.Stream != null)
            {
                if (this.Start != this.Stream.Start)
                {
                    this.Start = this.Stream.Start;
                }

                if (this.End != this.Stream.End)
                {
                    this.End = this.Stream.End;
                }
            }


            // Re-raised under the Stream name with the original sender; PropagatePropertyChanged
            // puts this object in place of a null sender.
            this.PropagatePropertyChanged(sender, StreamProperty);
        }

        private void Events_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores notifications caused by validation itself; otherwise the changed event is
            // validated before listeners hear about it under the Events name.
            if (sender is EventData && !this.Validating)
            {
                this.Validate(sender as EventData);
                this.PropagatePropertyChanged(sender, EventsProperty);
            }
        }

        private void SecondarySegments_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // adjustStart tells ValidateSegment which edge just changed, so that edge is the one
            // pulled back when the segment would be too narrow.
            bool isStartChange = e.PropertyName == TimedObject.StartProperty;
            bool isEndChange = e.PropertyName == TimedObject.EndProperty;

            if (isStartChange || isEndChange)
            {
                this.ValidateSegment((SegmentData)sender, isStartChange);
            }
            // Other property changes are passed on without validation.
            this.PropagatePropertyChanged(sender, SecondarySegmentsProperty);
        }

        private void ValidateSegment(SegmentData segment, bool adjustStart)
        {
            if (this.Validating || !this.Start.HasValue || !this.End.HasValue || !this.CanHaveSecondarySegments())
                return;
            // If IndexOf does not find the instance, look for an entry with the same InternalId
            // instead.
            int index = this.SecondarySegments.IndexOf(segment);
            if (index == -1)
            {
                SegmentData secondarySegment = this.SecondarySegments
                    .Where(s => s.InternalId == segment.InternalId).FirstOrDefault();
                if (secondarySegment != null)
                    index = this.SecondarySegments.IndexOf(secondarySegment);
            }
            // Segments that are not in this source are ignored.
            if (index == -1)
                return;
            try
            {
                this.Validating = true;
                double totalDuration = this.End.Value - this.Start.Value;
                // Bounds come from the neighbours: no earlier than the previous End or 0, and no
                // later than the next Start or the span. Example: previous End 10, next Start 40
                // and span 60 turn a 5..45 segment into 10..40.
                double min = index > 0 ? Math.Max(this.SecondarySegments[index - 1].End.Value, 0.0) : 0.0;
                double max = index < this.SecondarySegments.Count - 1
                    ? Math.Min(this.SecondarySegments[index + 1].Start.Value, totalDuration) : totalDuration;
                double? newStart = segment.Start;
                double? newEnd = segment.End;
                if (newStart < min)
                    newStart = min;
                if (newEnd > max)
                    newEnd = max;
                double minimumWidth = DeliveryData.SegmentMinimumWidth.TotalSeconds;
                // Keeps at least the minimum width by moving the edge that changed: a dragged
                // start goes back to End minus the width, and a dragged end goes forward to Start
                // plus the width.
                if (newStart + minimumWidth >= newEnd)
                {
                    if (adjustStart)
                        newStart = newEnd - minimumWidth;
                    else
                        newEnd = newStart + minimumWidth;
                }
                // The values are written back while Validating is still set, so any resulting
                // notification that reaches this class returns at the Validating check.
                if (newStart != segment.Start)
                    segment.Start = newStart;
                if (newEnd != segment.End)
                    segment.End = newEnd;
            }
            finally
            {
                this.Validating = false;
            }
        }

        #endregion
    }
}
