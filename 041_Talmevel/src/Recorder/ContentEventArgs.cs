using System;

namespace Talmevel.Recorder
{
    /// <summary>
    /// EventArgs for events carrying a single object field.
    /// </summary>
    public class ContentEventArgs<T> : EventArgs
    {
        public ContentEventArgs(T content)
        {
            Content = content;
        }

        /// <summary>
        /// Set only through the constructor, so the carried value cannot change after the event is
        /// raised.
        /// </summary>
        public T Content { get; private set; }
    }
}
