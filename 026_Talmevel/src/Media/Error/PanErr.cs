namespace Talmevel.Media.Error
{
    /// <summary>
    /// Ok is 0, so a default value reads as success.
    /// </summary>
    public enum PanErr
    {
        Ok = 0,
        Fail = 1,
        Interrupted = 2,
        TimedOut = 3,
        InvalidHandle = 4,
        NotAvailable = 5,
        InsufficientMemory = 6,
        /// A job's message queue is empty.
        NoMoreMessages = 7,

        // The names the composition engine (027) gives the success code.
        NoError = Ok,
        Success = Ok,
        OK = Ok,
        kNoError = Ok,
    }
}
