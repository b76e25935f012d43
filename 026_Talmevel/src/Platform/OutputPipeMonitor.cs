/*
 * Forwards each line from a redirected process stream to an optional wrapped handler and signals
 * PipeClosed when the stream ends. Disposal sets the event before disposing it, which releases any
 * waiter.
 */
using Talmevel.Common;
using System.Threading;

namespace Talmevel.Platform
{
  public class OutputPipeMonitor : SafeDisposable
  {
    protected System.Diagnostics.DataReceivedEventHandler WrappedHandler;
    public System.Threading.WaitHandle PipeClosed => pipeClosedEvent;

    private ManualResetEvent pipeClosedEvent = new ManualResetEvent(false);

    public OutputPipeMonitor()
    {
    }

    public OutputPipeMonitor(System.Diagnostics.DataReceivedEventHandler wrappedHandler)
    {
      WrappedHandler = wrappedHandler;
    }

    public void OnDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
    {
      // The finally raises the end-of-stream signal even if the wrapped handler throws.
      try
      {
        if (WrappedHandler != null)
        {
          WrappedHandler(sender, e);
        }
      }
      finally
      {
        // Null data means the pipe has been read to the end.
        if (e.Data == null)
        {
          pipeClosedEvent?.Set();
        }
      }
    }

    protected override void CleanupDisposableObjects()
    {
      // Clearing the field first makes a later OnDataReceived skip Set rather than touch the
      // disposed event.
      var close = pipeClosedEvent;
      pipeClosedEvent = null;
      close?.Set();

      close?.Dispose();
    }

    protected override void CleanupUnmanagedResources()
    {
    }
  }
}
