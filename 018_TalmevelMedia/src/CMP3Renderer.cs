/*
 * Part of a renderer class, adding an empty initializer and a dispose override that passes the
 * disposing flag on to the base class.
 */
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace Talmevel.Media
{
    public partial class CMP3Renderer : CRenderer
    {
      private void Initialize()
      {
      }

        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            try
            {
            }
            finally
            {
                // Being in finally, the base dispose still runs if code in the try block throws.
                base.Dispose(true);
            }
        }
    }
}
