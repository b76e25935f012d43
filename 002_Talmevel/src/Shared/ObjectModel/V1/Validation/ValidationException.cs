using System;
using System.Linq;

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// Exceptions thrown by ValidationHelper.
    /// </summary>
    public class ValidationException : Exception
    {
        /// <summary>
        /// Validation errors.
        /// </summary>
        public ValidationErrors Errors { get; private set; }

        /// <summary>
        /// 'Optional' message.
        /// </summary>
        private readonly string message;

        /// <summary>
        /// Exception message.
        /// </summary>
        public override string Message
        {
            get
            {
                // This returns null when the errors-only constructor is used, because the base
                // message is not consulted.
                return message;
            }
        }

        /// <summary>
        /// Create a new ValidationException object from errors.
        /// </summary>
        /// <param name="errors"/>
        public ValidationException(ValidationErrors errors)
        {
            // ToString enumerates Errors, so a null collection here makes ToString throw.
            Errors = errors;
        }

        /// <summary>
        /// Create a new ValidationException with a message and errors.
        /// </summary>
        /// <param name="message"/>
        /// <param name="errors"/>
        public ValidationException(string message, ValidationErrors errors)
            : this(errors)
        {
            this.message = message;
        }

        // Appends the validation errors to the exception description.
        public override string ToString()
        {
            // Example line for a wrapped exception: "Exception: Exception System.Exception: ...".
            // Field errors end with a trailing space because Exception is null.
            return string.Format("{0}\nValidation Errors:\n{1}", base.ToString(), string.Join("\n", Errors.Select(error => string.Format("{0}: {1} {2}", error.PropertyName, error.ErrorType, error.Exception)).ToArray()));
        }
    }
}
