/*
 * Extends SessionGroup with access settings held in a nested property bag. The bag is created
 * along with the object, so AccessProperties is non-null unless a caller assigns null through the
 * setter. Its members hold the group's built-in policy entry, an inheritable ancestor with its own
 * built-in entry and editability, descendants that inherit, and flags for approval and sharing
 * options; nothing here computes them, so whoever builds the item must fill them in.
 */
using Talmevel.Settings;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Models
{
    public class SessionGroupAccessItem : SessionGroup
    {
        private SessionGroupAccessExtendedProperties accessProperties = new SessionGroupAccessExtendedProperties();

        public SessionGroupAccessExtendedProperties AccessProperties
        {
            get
            {
                return this.accessProperties;
            }

            set
            {
                this.accessProperties = value;
            }
        }

        public class SessionGroupAccessExtendedProperties
        {
            public AccessControlPolicy BuiltInGroupEntry { get; set; }
            public SessionGroup InheritableAncestor { get; set; }
            public bool IsInheritableAncestorEditable { get; set; }
            public AccessControlPolicy InheritableAncestorBuiltInGroupEntry { get; set; }
            public IEnumerable<SessionGroup> InheritingDescendants { get; set; }
            public bool ShouldRequireApproval { get; set; }
            public bool ArePublishersEditable { get; set; }
            public bool CanShareDirectViewerWithAllUsers { get; set; }
            public bool CanShareViewerWithAllUsers { get; set; }
            public bool CanShareDirectViewerWithPublic { get; set; }
            public bool CanShareViewerWithPublic { get; set; }
        }
    }
}
