/*
 * Owns a native media info detector pointer. Disposing calls ReleaseResources, and the
 * non-disposing path does nothing.
 */
using System;

namespace Talmevel.Media
{
	public partial class CMediaDetector : IDisposable
	{
		protected unsafe CMediaInfoDetector* m_pNativeMediaDet;

		protected virtual void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
