namespace Talmevel.Media.Composition.NativeJob {
    using System;
    using Talmevel.Media.Error;

    /// <summary>
    /// This is the type of exception thrown when the Native inner library failed to return a valid Job State for a running job.  I.E., the method returned a non-zero pan-error, or the out parameter for JobState was an empty object.
    /// </summary>
    public class JobStateCheckFailedException : Exception {
        /// <summary>
        /// The code that the native library threw.  This may not be the exact pan-error that we are given by the inner library.
        /// </summary>
        public PanErr Error { get; private set; }

        /// <summary>
        /// The JSCFE c'tor.
        /// </summary>
        /// <param name="error">The error code returned by the native inner library.</param>
        public JobStateCheckFailedException(PanErr error) : base(string.Format("Got error code \"{0}\" while checking state of job.", error)) {
            // The code is kept so that callers can inspect it without parsing the message text.
            this.Error = error;
        }
    }
}
