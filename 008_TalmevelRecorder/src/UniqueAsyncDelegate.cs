using System;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Wraps a callback delegate that can receive a bool value for success
    /// and an object result. The caller can then use these to negotiate the
    /// result of the async call.
    /// </summary>
    public class UniqueAsyncDelegate
    {
        public delegate void GetAsyncComplete(bool success, object result);

        /// <summary>
        /// Public field, so callers can replace or null it after construction.
        /// </summary>
        public UniqueAsyncDelegate.GetAsyncComplete Callback;

        public UniqueAsyncDelegate(Action<bool, object> callback)
        {
            // Action and GetAsyncComplete are unrelated delegate types, so the Action is wrapped
            // rather than assigned; a null callback throws here.
            Callback = new UniqueAsyncDelegate.GetAsyncComplete(callback);
        }
    }
}
