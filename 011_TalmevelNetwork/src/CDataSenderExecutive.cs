using System;

namespace Talmevel.Network
{
    /// <summary> Failure condition of a DataSender. </summary>
    public partial class DataSenderEventArgs : EventArgs
    {
        /// <summary> The sender sets EventCondition (Current status of the Data Sender, declared in DataSenderEvents.cs). </summary>
        internal DataSenderEventArgs() { }
    }

    /// <summary>
    /// An abstraction of an executive that sends data from a sending context
    /// to a receiving context
    /// </summary>
    public abstract class CDataSenderExecutive : IDisposable
    {
        /// <summary>
        /// Sets the location of the receiving context in this data transfer
        /// </summary>
        /// <param name="baseURI">The base URI of the receiver.</param>
        /// <param name="shouldUseSSLForReceiver">Indicates whether the baseURI is an HTTPS URI.</param>
        public abstract void SetReceiver(string baseURI, bool shouldUseSSLForReceiver);

        /// <summary>
        /// Sets the max data rate (Bytes/sec) when sending files
        /// </summary>
        /// <param name="lBps">Max rate in Bytes/s</param>
        public abstract void SetMaxDataRate(long lBps);

        /// <summary>
        /// Creates an appropriate (for this data sender executive and the context it is being used in)
        /// CDataSender instance to send the file described in pStreamDetails.
        /// </summary>
        /// <param name="pStreamDescriptor">the stream to create a sender for.</param>
        /// <returns>Upload state information.</returns>
        public abstract CDataSender CreateSender(StreamDescriptor pStreamDescriptor);

        #region IDispose
        /// <summary>
        /// Custom destructor destroys unmanaged resources.
        /// </summary>
        ~CDataSenderExecutive()
        {
            // The finalizer passes false, so implementations must not touch other managed objects
            // on that path; they may already be finalized.
            Dispose(false);
        }

        /// <summary>
        /// IDisposable::Dispose.  Disposes of this object and all of its associated resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) may be reached more than once through repeated Dispose calls, so
            // implementations need to guard against running twice.
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer must not run
            // Dispose(false) afterwards.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected virtual disposal that lets appropriate implementing classes define their
        /// own disposal behavior.
        /// </summary>
        /// <param name="bDisposing">Given explicitly requested disposal vs. Finalizer disposal.</param>
        protected abstract void Dispose(bool bDisposing);
        #endregion
    }
}
