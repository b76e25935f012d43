namespace Talmevel.Data.Public
{
    /// <summary>
    /// Describes why an operation failed for a single item.
    /// </summary>
    public class ErrorResult<T>
    {
        /// <summary>
        /// The code describing the general reason for this failure.
        /// </summary>
        public ResultCode ResultCode { get; set; }

        /// <summary>
        /// The message describing the failure.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The item for which the operation failed.
        /// </summary>
        public T Source { get; set; }
    }
}
