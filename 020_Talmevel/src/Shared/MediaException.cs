namespace Talmevel.Shared
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a known error in Talmevel/Media.  This allows us to extract HRESULT, explicit permafail bit, and 
    /// immediately kill the job if we choose.
    /// </summary>
    [Serializable]
    public class MediaException : Exception
    {
        /// <summary>
        /// Gets a value indicating whether we should permafail upon catching this exception.
        /// </summary>
        public bool ShouldPermafail { get; private set; }

        /// <summary>
        /// Gets the HRESULT of wherever the exception originally came.
        /// </summary>
        public uint? HRESULT { get; private set; }

        /// <summary>
        /// Whether a retry must start over with fresh temporary files.
        /// </summary>
        public bool NeedsRetryWithFreshTmpFiles { get; private set; }

        /// <summary>
        /// The form the composition engine (027) uses: whether the job may be retried (one that may not permafails), and
        /// whether a retry needs fresh temporary files.
        /// </summary>
        public MediaException(string message, bool shouldRetry = true, bool needsRetryWithFreshTmpFiles = false)
            : this(message, !shouldRetry, null, null)
        {
            this.NeedsRetryWithFreshTmpFiles = needsRetryWithFreshTmpFiles;
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class.
        /// </summary>
        /// <param name="message">Message corresponding to the exception.</param>
        /// <param name="permafail">Whether we should permafail when catching the exception.</param>
        public MediaException(string message, bool permafail)
            : this(message, permafail, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class.
        /// </summary>
        /// <param name="message">Message corresponding to the exception.</param>
        /// <param name="permafail">Whether we should permafail when catching the exception.</param>
        /// <param name="innerException">Inner exception that was thrown that we wish to chain.</param>
        public MediaException(string message, bool permafail, Exception innerException)
            : this(message, permafail, innerException, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class.
        /// </summary>
        /// <param name="message">Message corresponding to the exception.</param>
        /// <param name="permafail">Whether we should permafail when catching the exception.</param>
        /// <param name="hresult">The HRESULT of the error.</param>
        public MediaException(string message, bool permafail, uint hresult)
            : this(message, permafail, null, hresult)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class.
        /// </summary>
        /// <param name="message">Message corresponding to the exception.</param>
        /// <param name="shouldPermafail">Whether we should permafail when catching the exception.</param>
        /// <param name="innerException">An inner exception.</param>
        /// <param name="hresult">The HRESULT of the error.</param>
        public MediaException(string message, bool shouldPermafail, Exception innerException, uint? hresult)
            : base(message, innerException)
        {
            // HRESULT stays null unless a constructor overload that accepts one was used.
            this.HRESULT = hresult;
            this.ShouldPermafail = shouldPermafail;
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class with 
        /// serialized data. This is required deserialization with binary remoting 
        /// (esp. when thrown from .NET remoting scenarios which our current environment 
        /// uses).
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        public MediaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.ShouldPermafail = info.GetBoolean("ShouldPermafail");
            this.HRESULT = (uint?)info.GetValue("HRESULT", typeof(uint?));
        }

        /// <summary>
        /// Writes the exception data, including the permafail bit and HRESULT, for serialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ShouldPermafail", this.ShouldPermafail);
            info.AddValue("HRESULT", this.HRESULT, typeof(uint?));
        }
    }
}
