namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Holds the basic result from a repository call, including a result code, an optional error code, and an optional message.
    /// </summary>
    public class RepositoryResult
    {
        /// <summary>
        /// An omitted error code becomes an empty string here, unlike the item-result factories,
        /// which leave it null.
        /// </summary>
        public RepositoryResult(ResultCode resultCode, string message) : this(resultCode, string.Empty, message) { }

        public RepositoryResult(ResultCode resultCode, string errorCode, string message)
        {
            this.ResultCode = resultCode;
            this.ErrorCode = errorCode;
            this.Message = message;
        }

        /// <summary>
        /// Lets derived results start empty and fill fields through object initializers in their
        /// factories.
        /// </summary>
        protected RepositoryResult() { }

        /// <summary>
        /// The major component of the result.  Anything other than Success may be an error result.
        /// </summary>
        public ResultCode ResultCode { get; set; }

        /// <summary>
        /// Optional string identifying a more specific error.  (For warnings, it may identify the specific warning.)
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// A displayable message about the issue.  For an error, this should be a good explanation that could be displayed to the user.
        /// </summary>
        public string Message { get; set; }
    }
}
