/*
 * Grabs frames through a native media detector and keeps a file name, a stream duration and
 * intermediate bitmap buffers. Dispose(true) goes through UnsetMediaDetFile, while the finalizer
 * frees the bitmap data directly.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Drawing;
using Talmevel.Shared.Logging;

namespace Talmevel.Media
{
	public partial class DESFrameGrabber : IDisposable
	{
		unsafe IMediaDet* m_pMediaDet;

		/// <summary>
		/// Int flag where 0 lets UnsetMediaDetFile free bitmap data.
		/// </summary>
		int m_fIsDisposed;

		string m_szFilename;
		double m_dVideoStreamDuration;

		// members for GetBitmapFromStream
		unsafe _AMMediaType* m_pStreamMediaType;
		Rectangle m_bitmapRectangle;
		unsafe byte* m_pBitmapIntermediary;
		int m_cbBitmapIntermediarySize;

		/// <summary>
		/// Always clears the file name, but frees bitmap data only while m_fIsDisposed is 0.
		/// </summary>
		void UnsetMediaDetFile()
		{
			m_szFilename = null;

			if (m_fIsDisposed == 0)
			{
				DisposeBitmapData();
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				UnsetMediaDetFile();
			}
			else
			{
				DisposeBitmapData();
			}
		}

		/// <summary>
		/// Runs only if Dispose was not called, since Dispose suppresses finalization, and it still
		/// frees the native bitmap data.
		/// </summary>
		~DESFrameGrabber()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
