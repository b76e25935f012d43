using System;

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// Validation errors for a specific field.
    /// </summary>
    public class ValidationError
    {
        /// <summary>
        /// Validation error field representing an exception that is being re-thrown and wrapped in a ValidationException.
        /// </summary>
        public const string ExceptionPropertyName = "Exception";

        /// <summary>
        /// Type of validation error.
        /// </summary>
        public ValidationErrorType ErrorType { get; private set; }

        /// <summary>
        /// Exception (non-null if ErrorType is Exception).
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Field for which this validation error applies.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Create a validation error for a field with the specified type.
        /// </summary>
        /// <param name="errorType"/>
        /// <param name="propertyName"/>
        public ValidationError(ValidationErrorType errorType, string propertyName)
        {
            // This constructor leaves Exception null; only the exception constructor sets it.
            ErrorType = errorType;
            PropertyName = propertyName;
        }

        /// <summary>
        /// Create a validation error for an exception.
        /// </summary>
        /// <param name="exception"/>
        public ValidationError(Exception exception)
            : this(ValidationErrorType.Exception, ExceptionPropertyName)
        {
            // Exception-wrapping errors always use ErrorType.Exception and the property name
            // "Exception", so they can be picked out from field errors.
            Exception = exception;
        }
    }
}
