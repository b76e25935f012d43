namespace Talmevel.Storage.ContentStore.Common
{
    using System;

    /// <summary>
    /// An exception thrown when the upload key or upload ID couldn't be found (marked as read in database, missing file, etc)
    /// </summary>
    public class UploadKeyOrUploadIdNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the UploadKeyOrUploadIdNotFoundException class.
        /// </summary>
        /// <param name="message">The message</param>
        public UploadKeyOrUploadIdNotFoundException(string message) : base(message)
        {
        }
    }
}
