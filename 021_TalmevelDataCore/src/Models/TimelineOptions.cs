using Talmevel.Shared;
using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Options for building a playback timeline; the constructor sets the defaults below, and the
    /// other flags start false and the arrays null.
    /// </summary>
    public class TimelineOptions
    {
        /// <summary>
        /// Languages to include in generated timeline. If null, no secondary languages will be included.
        /// </summary>
        public ContentLanguage?[] AllLanguages { get; set; }

        /// <summary>
        /// Timeline option to limit the event types that will be in the result.
        /// </summary>
        public Talmevel.Data.EventTargetType[] EventTypes { get; set; }

        /// <summary>
        /// Only send these event types, but send all of them related to each session
        /// </summary>
        public Talmevel.Data.EventTargetType[] LeadingEvents { get; set; }

        /// <summary>
        /// Off by default.
        /// </summary>
        public bool ConsiderReferenceTimeline { get; set; }

        /// <summary>
        /// Split the loaded timeline on slide events.
        /// </summary>
        public bool SplitOnSlides { get; set; }

        /// <summary>
        /// UseProjectTimelineModifications
        /// </summary>
        public bool UseProjectTimelineModifications { get; set; }

        /// <summary>
        /// StreamIds to indicate the particular streams (if no delivery id present, then these need to be valid for streams that belong to a file.)
        /// </summary>
        public Guid[] StreamIds { get; set; }

        /// <summary>
        /// [For broadcast only] Limit content only to past 30 SECONDS.
        /// </summary>
        public bool IsActiveBroadcast { get; set; }

        /// <summary>
        /// When true, instructs the request to only include events from streams that are 'ended' and also to mark the request as only getting ended streams - to produce better cache.
        /// </summary>
        public bool EndedStreamsOnly { get; set; }

        /// <summary>
        /// Controls what view fields to filter
        /// </summary>
        public Event.IncludeOptions[] Includes { get; set; }

        /// <summary>
        /// Returns all events regardless of visibility when true.
        /// </summary>
        public bool IncludeHiddenEvents { get; set; }

        /// <summary>
        /// Allow multiple primaries in a timeline
        /// </summary>
        public bool AllowMultiplePrimaries { get; set; }

        /// <summary>
        /// Remove zero duration events from timeline
        /// </summary>
        public bool RemoveZeroLengthEvents { get; set; }

        /// <summary>
        /// When true, uses authoritative interruptible event determination to include relevant events.
        /// When false, uses legacy criteria for hydration of data.
        /// </summary>
        public bool ServerAuthoritativeLeadingEvents { get; set; }

        public TimelineOptions()
        {
            this.ConsiderReferenceTimeline = false;
            // Slides split the timeline by default.
            this.SplitOnSlides = true;
            this.UseProjectTimelineModifications = true;
            this.IncludeHiddenEvents = false;
            // More than one primary stream is allowed unless a caller turns this off.
            this.AllowMultiplePrimaries = true;
            this.RemoveZeroLengthEvents = true;
            // Defaults to the authoritative leading-event rules, not the legacy ones.
            this.ServerAuthoritativeLeadingEvents = true;
        }
    }
}
