using System;
using System.Collections;
using System.Collections.Generic;

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// Wrapper class for validation errors.
    /// </summary>
    public class ValidationErrors : IEnumerable<ValidationError>
    {
        /// <summary>
        /// Validation errors.
        /// </summary>
        private readonly List<ValidationError> validationErrors = new List<ValidationError>();

        /// <summary>
        /// Add a validation error of the specified type for the specified property.
        /// </summary>
        /// <param name="errorType"/>
        /// <param name="propertyName"/>
        public void Add(ValidationErrorType errorType, string propertyName)
        {
            // Errors are kept in insertion order; duplicates for the same property are not merged.
            validationErrors.Add(new ValidationError(errorType, propertyName));
        }

        /// <summary>
        /// Add a validation error for the specified exception.
        /// </summary>
        /// <param name="exception"/>
        public void Add(Exception exception)
        {
            // A null exception is stored as given.
            validationErrors.Add(new ValidationError(exception));
        }

        /// <summary>
        /// Get a generic enumerator.
        /// </summary>
        public IEnumerator<ValidationError> GetEnumerator()
        {
            // Enumerating while adding errors throws, because List enumerators fail when the list
            // changes.
            return validationErrors.GetEnumerator();
        }

        /// <summary>
        /// Get an object enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return validationErrors.GetEnumerator();
        }
    }
}
