namespace Talmevel.Shared.ObjectModel.V1
{
    using System;

    /// <summary>
    /// Provides data for the OnPendingChange event
    /// </summary>
    public class PendingChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a bool representing whether the pending change should be applied.
        /// </summary>
        public bool CancelPendingChange { get; set; }

        /// <summary>
        /// Gets the value prior to the pending change
        /// </summary>
        public object CurrentValue { get; private set; }

        /// <summary>
        /// Gets the value that will set if the pending change is not canceled.
        /// </summary>
        public object NewValue { get; private set; }

        /// <summary>
        /// Gets the name of the changing property.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Gets or sets the set the "suggested value", overriding the NewValue.
        /// </summary>
        public object SuggestedValue { get; set; }

        /// <summary>
        /// Initializes an object with the CurrentValue, NewValue, and PropertyName of the pending change
        /// </summary>
        /// <param name="currentValue">Value prior to the pending change</param>
        /// <param name="newValue">Value that will be set if the pending change is not canceled.</param>
        /// <param name="propertyName">Name of the property being changed.</param>
        public PendingChangeEventArgs(object currentValue, object newValue, string propertyName)
        {
            // Current, new value and name are fixed at construction; only the cancel flag and
            // suggested value can change afterwards.
            this.CurrentValue = currentValue;
            this.NewValue = newValue;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Cancels the pending change, optionally setting an alternative value
        /// </summary>
        /// <param name="suggestedValue">Value being requested instead of the pending change</param>
        public void Cancel(object suggestedValue = null)
        {
            // Cancelling always sets the flag, even with no alternative supplied.
            this.CancelPendingChange = true;
            // A null suggestion leaves any earlier SuggestedValue in place, so Cancel cannot
            // suggest null as the replacement.
            if (suggestedValue != null)
            {
                this.SuggestedValue = suggestedValue;
            }
        }
    }
}
