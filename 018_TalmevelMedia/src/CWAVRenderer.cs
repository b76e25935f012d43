/*
 * Disposal for the WAV renderer: an explicit dispose runs its own cleanup and then the base
 * renderer's, while finalization goes straight to the base.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
    /// <summary>
    /// Class for WAV rendering
    /// </summary>
    public partial class CWAVRenderer : CRenderer
    {
        private void ReleaseResources()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    // Because this is in finally, base cleanup still runs if ReleaseResources
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path skips ReleaseResources.
                base.Dispose(false);
            }
        }
    }
}
