/*
 * Carries optional slide deck, event target and session Guids plus an inactive-items flag for
 * slide events.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class SlideEventFilter
    {
        public Guid? InSlideDeck { get; set; }

        public Guid? EventTargetId { get; set; }

        public Guid? InSession { get; set; }

        public bool ReturnInactiveItems { get; set; }
    }
}
