namespace Talmevel.Data
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// A class that represents an archive entry for a slide deck.
    /// </summary>
    [DataContract]
    public class ArchivalSlideDeck
    {
        /// <summary>
        /// Gets or sets the id of this slide deck.
        /// </summary>
        [DataMember]
        public int Id;

        /// <summary>
        /// Gets or sets the public Id of this slide deck.
        /// </summary>
        [DataMember]
        public Guid PublicId;

        /// <summary>
        /// Gets or sets the display name for this slide deck.
        /// </summary>
        [DataMember]
        public string DisplayName;

        /// <summary>
        /// Gets or sets whether file downloads are allowed or not.
        /// </summary>
        [DataMember]
        public bool? IsDownloadAllowed;

        /// <summary>
        /// Gets or sets the archival data for the slides associated with this slide deck.
        /// </summary>
        [DataMember]
        public List<ArchivalSlide> Slides { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalSlideDeck"/> class.
        /// </summary>
        /// <param name="id">The id of this slide deck.</param>
        /// <param name="publicId">The public id of this slide deck.</param>
        /// <param name="displayName">The display name for this slide deck.</param>
        /// <param name="isDownloadAllowed">Whether file downloads are allowed or not.</param>
        /// <param name="slides">The archival data for the slides associated with this slide deck.</param>
        public ArchivalSlideDeck(int id, Guid publicId, string displayName, bool? isDownloadAllowed, List<ArchivalSlide> slides)
        {
            // This file has no backwards-compatibility note, but the type is nested in
            // ArchivalEventTarget archives. Removing or renaming members would still break
            // loading.
            this.Id = id;
            this.PublicId = publicId;
            this.DisplayName = displayName;
            // A null IsDownloadAllowed means the setting is unknown and must not be read as false.
            this.IsDownloadAllowed = isDownloadAllowed;
            // The list is kept by reference. Slide order is whatever the caller supplied and is
            // not sorted by SlideNumber.
            this.Slides = slides;
        }
    }
}
