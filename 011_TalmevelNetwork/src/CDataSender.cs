namespace Talmevel.Network
{
    /// <summary>
    /// An abstraction of a data sending agent that is sending some context
    /// elsewhere (this agent just acts on the data given and does not manage data)
    /// </summary>
    public abstract class CDataSender
    {
        /// <summary>
        /// Called by Server receiver information when it needs to sent a chunk.
        /// </summary>
        public abstract AcquireChunkDelegate AcquireChunk {set;get;}

        /// <summary>
        /// Called by the Receiver when it's validated some data and needs a status on the actual length of
        /// the stream.
        /// </summary>
        public abstract GetCurrentStreamLengthDelegate GetCurrentStreamLength {set;get;}

        /// <summary>
        /// Starts sending whatever the current object is (its up to the implementing class
        /// to maintain requisite state)
        /// </summary>
        /// <param name="iBytesBelievedSent">Number of bytes we believe have been already sent (0 for a new send).</param>
        /// <param name="iBytesBelievedValidated">Number of bytes that we believe have been validated (0 for a new send).</param>
        public abstract void StartSending(ulong iBytesBelievedSent, ulong iBytesBelievedValidated);

		/// <summary>
		/// Makes sure that the local length of the stream is the same as the length
		/// of the stream on the receiving end. Should be called after all writing
		/// to a stream has been completed.
		/// </summary>
        public abstract void FinalizeLength();

        /// <summary>
        /// Returns the current state of the CDataSender object.
        /// </summary>
        /// <returns>A snapshot of the state of the object</returns>
        public abstract DataSenderState GetCurrentState();

        /// <summary>
        /// Stops sending whatever the current object is (its up to the implementing class
        /// to maintain requisite state)
        /// </summary>
        public abstract void StopSending();
        #region Events
        /// <summary>
        /// Event signalled when the sending context successfully sends the data
        /// </summary>
        public abstract event DataSenderEventHandler Success;

        /// <summary>
        /// Event signalled when the sending context fails to send the data
        /// </summary>
        public abstract event DataSenderEventHandler Failure;

        /// <summary>
        /// Event signalled when the sending has been stopped by a call to StopSending
        /// </summary>
        public abstract event DataSenderEventHandler Stopped;
        #endregion
    }
}
