using Talmevel.Common;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Temporarily overrides the context setting for AutomaticallyUpdateSessionProcessingState. The context setting will be 
    /// returned to the original value on disposal.
    /// </summary>
    public class AutomaticallyUpdateSessionProcessingStateOverride : SafeDisposable
    {
        private RepositoryRequestContext context;
        private bool originalValue;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="context">The context to set the override for</param>
        /// <param name="newValue">The value to set for the duration of the lifetime of this object</param>
        public AutomaticallyUpdateSessionProcessingStateOverride(RepositoryRequestContext context, bool newValue)
        {
            this.context = context;
            // The prior value is captured before overwriting so disposal restores it; nested
            // overrides must be disposed in reverse order to end with the right value.
            this.originalValue = context.AutomaticallyUpdateSessionProcessingState;
            this.context.AutomaticallyUpdateSessionProcessingState = newValue;
        }

        /// <inheritdoc/>
        protected override void CleanupDisposableObjects()
        {
            context.AutomaticallyUpdateSessionProcessingState = originalValue;
        }

        /// <inheritdoc/>
        protected override void CleanupUnmanagedResources()
        { }
    }
}
