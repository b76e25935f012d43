using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents mutations that should be made to session references
    /// </summary>
    /// <seealso cref="Interfaces.IModifySessionReferences"/>
    public class SessionReferenceChanges {
        /// <summary>
        /// Represents session references that should be created
        /// </summary>
        public IList<SessionReferenceCreate> ToAdd { get; set; }
        /// <summary>
        /// Represents session references that should be updated
        /// </summary>
        public IList<SessionReferenceUpdate> ToUpdate { get; set; }
        /// <summary>
        /// Represents the <see cref="SessionReference.Id"/>s of session references that shoudl be deleted
        /// </summary>
        public IList<Guid> ToDelete { get; set; }
    }
}
