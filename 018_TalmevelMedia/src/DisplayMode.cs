/*
 * Holds native copies of the current display mode and the primary display device. Dispose first
 * calls Revert, then frees both structures and nulls the pointers.
 */
using System;

namespace Talmevel.Media
{
	public partial class DisplayMode : IDisposable
	{
		unsafe _devicemodeW* m_pdmCurrentRes;
		unsafe _DISPLAY_DEVICEW* m_pddPrimaryMonitor;
		bool m_fDisposed;

		#region Explicit IDispose implementation
		protected virtual unsafe void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing && !m_fDisposed)
			{
				// The flag is set before any work, so repeated Dispose calls do nothing.
				m_fDisposed = true;
				this.Revert();

				// Each delete receives the size of the type that pointer refers to.
				Module1.delete((void*)m_pddPrimaryMonitor, (ulong)sizeof(_DISPLAY_DEVICEW));
				Module1.delete((void*)m_pdmCurrentRes, (ulong)sizeof(_devicemodeW));
				m_pddPrimaryMonitor = null;
				m_pdmCurrentRes = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
