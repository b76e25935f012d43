using System;

using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// Used to implement domain-specific validation.
    /// </summary>
    public class ValidationHelper
    {
        /// <summary>
        /// Validation errors.
        /// </summary>
        public ValidationErrors Errors { get; private set; }

        /// <summary>
        /// Used for updates.
        /// </summary>
        public PendingChangeEventArgs PendingChange { get; private set; }

        /// <summary>
        /// TalmevelObject to validate.
        /// </summary>
        private readonly TalmevelObject talmevelObject;

        /// <summary>
        /// Validation helper for the specified PanotoObject.
        /// </summary>
        /// <param name="talmevelObject"/>
        public ValidationHelper(TalmevelObject talmevelObject)
        {
            this.talmevelObject = talmevelObject;
            // Each helper gets its own error list, so errors from separate validations never mix.
            Errors = new ValidationErrors();
        }

        /// <summary>
        /// Validation helper for the specified PanotoObject.
        /// </summary>
        /// <param name="talmevelObject"/>
        /// <param name="pendingChange"/>
        public ValidationHelper(TalmevelObject talmevelObject, PendingChangeEventArgs pendingChange)
            : this(talmevelObject)
        {
            // When a pending change is present, reads of that property see the proposed new value
            // instead of the stored one.
            PendingChange = pendingChange;
        }

        /// <summary>
        /// Checks whether the specified value is a date in a plausible range.
        /// </summary>
        /// <param name="propertyName"/>
        public void Date(string propertyName)
        {
            DateTime value;
            if (Get(propertyName, true, out value))
            {
                // Compare the value against a minimum date and then a maximum one.
                if (value < new DateTime(1990, 1, 1) || value > new DateTime(DateTime.Now.Year + 10, 1, 1))
                {
                    // The bound moves each year: in 2024 any date from 2034-01-01 onward is
                    // rejected.
                    Errors.Add(ValidationErrorType.OutOfRange, propertyName);
                }
            }
        }

        /// <summary>
        /// Checks whether the specified value has likely been set.
        /// </summary>
        /// <param name="propertyName"/>
        public bool IsNotNull(string propertyName)
        {
            bool successful = false;
            object value;
            if (Get(propertyName, true, out value))
            {
                if (value != null)
                {
                    // A missing value has already been reported as NotSet by Get, so this still
                    // returns false without adding a second error.
                    successful = true;
                }
                else
                {
                    Errors.Add(ValidationErrorType.NotSet, propertyName);
                }
            }

            return successful;
        }

        /// <summary>
        /// Checks whether the specified value is true by the specified predicate.
        /// </summary>
        /// <param name="propertyName"/>
        /// <param name="predicate"/>
        public bool IsTrue<T>(string propertyName, Predicate<T> predicate)
        {
            bool successful = true;
            T value;
            // A failing predicate adds no error; callers must record one themselves. An unset
            // property also returns true here once Get has reported it.
            if (Get(propertyName, true, out value) && !predicate(value))
            {
                successful = false;
            } 
            
            return successful;
        }

        /// <summary>
        /// Checks whether the specified value is an integral in the specified range (inclusive).
        /// </summary>
        /// <param name="propertyName"/>
        /// <param name="min"/>
        /// <param name="max"/>
        /// <param name="required"/>
        public void Number<T>(string propertyName, T? min, T? max = null, bool required = false)
            where T : struct, IComparable<T>
        {
            T value;
            if (Get(propertyName, required, out value))
            {
                // A null bound means that side is open; both ends are inclusive.
                if ((min.HasValue && value.CompareTo(min.Value) < 0) || (max.HasValue && value.CompareTo(max.Value) > 0))
                {
                    Errors.Add(ValidationErrorType.OutOfRange, propertyName);
                }
            }
        }

        /// <summary>
        /// Checks whether the specified value is a non-empty string.
        /// </summary>
        /// <param name="propertyName"/>
        public void String(string propertyName)
        {
            string value;
            if (Get(propertyName, true, out value))
            {
                // Whitespace-only text counts as not set.
                if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    Errors.Add(ValidationErrorType.NotSet, propertyName);
                }
            }
        }

        /// <summary>
        /// Checks whether the specified time span is not negative.
        /// </summary>
        /// <param name="propertyName"/>
        public void TimespanIsPositive(string propertyName)
        {
            TimeSpan duration;
            // A zero span passes; only negative spans are out of range.
            if (Get(propertyName, true, out duration) && duration < TimeSpan.Zero)
            {
                Errors.Add(ValidationErrorType.OutOfRange, propertyName);
            }
        }

        /// <summary>
        /// Get the non-volatile value.
        /// </summary>
        private bool Get<T>(string propertyName, bool mustBeSet, out T value)
        {
            bool success = false;
            value = default(T);
            // The pending new value is returned without any Initialized or Loaded check. The cast
            // throws if its type does not match T.
            if (PendingChange != null && PendingChange.PropertyName == propertyName)
            {
                value = (T)PendingChange.NewValue;
                return true;
            }

            // Check whether the property has been given a value.
            IVolatileProperty property = (IVolatileProperty)talmevelObject.Properties[propertyName];
            // The indexer is expected to find the name; property names must be registered keys of
            // Properties.
            if (property.Initialized)
            {
                // Check whether the property has been loaded.
                object objectValue = property.GetValue();
                // An unloaded lazy value is skipped with no error, so validation never triggers a
                // store load and does not check unloaded values.
                if (!(objectValue is LazyLoaded.ILazyLoaded) || ((LazyLoaded.ILazyLoaded)objectValue).Loaded)
                {
                    // This reads Value, not the raw GetValue result, so a loaded lazy wrapper
                    // yields its content.
                    value = (T)property.Value;
                    success = true;
                }
            }
            else if (mustBeSet)
            {
                Errors.Add(ValidationErrorType.NotSet, propertyName);
            }

            return success;
        }
    }
}
