/*
 * Carries caption query criteria: optional session and stream Guids, an inactive-items flag, an
 * optional language, an all-languages flag and the event target types to match. Three shared
 * static arrays hold preset sets of event target types.
 */
using Talmevel.Shared;
using System;

namespace Talmevel.Data.Public.Filters
{
    public class CaptionFilter
    {
        public static EventTargetType[] CaptionEventTargetTypes = new [] { EventTargetType.Caption, EventTargetType.ExternalCaption };
        public static EventTargetType[] AudioDescriptionEventTargetTypes = new [] { EventTargetType.AudioDescription };
        /// <summary>
        /// Holds the union of the two arrays above: AudioDescription plus Caption and
        /// ExternalCaption.
        /// </summary>
        public static EventTargetType[] AllEventTargetTypes = new [] { EventTargetType.AudioDescription, EventTargetType.Caption, EventTargetType.ExternalCaption };

        public Guid? InSession { get; set; }

        public Guid? InStream { get; set; }

        public bool ReturnInactiveItems { get; set; }
        public ContentLanguage? Language { get; set; }
        public bool GetAllLanguages { get; set; }

        public EventTargetType[] EventTargetTypes { get; set; }
    }
}
