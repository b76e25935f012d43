namespace Talmevel.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A class that represents an archive entry for a slide.
    /// </summary>
    [DataContract]
    public class ArchivalSlide
    {
        /// <summary>
        /// Gets or sets the Id of this slide.
        /// </summary>
        [DataMember]
        public int Id;

        /// <summary>
        /// Gets or sets the public Id of this slide.
        /// </summary>
        [DataMember]
        public Guid PublicId;

        /// <summary>
        /// Gets or sets the slide deck id of this slide.
        /// </summary>
        [DataMember]
        public int SlideDeckId;

        /// <summary>
        /// Gets or sets the title of this slide.
        /// </summary>
        [DataMember]
        public string Title;

        /// <summary>
        /// Gets or sets the contents of this slide.
        /// </summary>
        [DataMember]
        public string Content;

        /// <summary>
        /// Gets or sets the slide number of this slide.
        /// </summary>
        [DataMember]
        public uint SlideNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalSlide"/> class.
        /// </summary>
        /// <param name="id">The id of this slide.</param>
        /// <param name="publicId">The public id of this slide.</param>
        /// <param name="slideDeckId">The slide deck id of this slide.</param>
        /// <param name="title">The title of this slide.</param>
        /// <param name="content">The contents of this slide.</param>
        /// <param name="slideNumber">The slide number of this slide.</param>
        public ArchivalSlide(int id, Guid publicId, int slideDeckId, string title, string content, uint slideNumber)
        {
            // Loading an archive bypasses this constructor, so the values here are exactly what
            // was stored.
            this.Id = id;
            this.PublicId = publicId;
            // SlideDeckId is not checked against the Id of the deck that contains this slide.
            this.SlideDeckId = slideDeckId;
            this.Title = title;
            this.Content = content;
            // SlideNumber is a uint, so negative numbers cannot be represented. Changing the type
            // would change how existing archives parse.
            this.SlideNumber = slideNumber;
        }
    }
}
