using System;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Event arguments carrying a single piece of content
    /// </summary>
    public class ContentEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The content is fixed at construction; the private setter keeps handlers from replacing
        /// it.
        /// </summary>
        public ContentEventArgs(T content)
        {
            Content = content;
        }

        /// <summary>
        /// Content carried by the event
        /// </summary>
        public T Content { get; private set; }
    }
}
