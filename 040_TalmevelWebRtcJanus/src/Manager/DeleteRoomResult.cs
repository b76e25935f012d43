using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// The result of a delete room operation.
    /// </summary>
    public class DeleteRoomResult
    {
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>Initializes a new instance of the
        /// <see cref="Talmevel.WebRtc.Janus.Manager.DeleteRoomResult"/> class.</summary>
        public DeleteRoomResult(bool success, string errorMessage)
        {
            // Both values are stored unchecked, so a result may report failure with a null
            // ErrorMessage.
            Success = success;
            ErrorMessage = errorMessage;
        }
    }
}
