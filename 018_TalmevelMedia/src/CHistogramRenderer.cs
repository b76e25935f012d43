/*
 * Histogram renderer that takes a file name and an optional VU callback delegate. Each constructor
 * passes the result of Initialize to Module1.TraceThrowExceptionFailure and disposes the object if
 * that throws.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CHistogramRenderer : CRenderer
	{
		protected VUCallbackDelegate m_pCallbackDelegate;

		public CHistogramRenderer(string f_strFilename, VUCallbackDelegate f_pVUDelegate)
		{
			// Stays false only when the try block throws, so the partly built object is disposed
			// before the exception propagates to the caller.
			bool _err_handled_ = false;
			try
			{
				Module1.TraceThrowExceptionFailure(Initialize(f_strFilename, f_pVUDelegate));
				_err_handled_ = true;
			}
			finally
			{
				if (!_err_handled_)
				{
					this.Dispose(true);
				}
			}
		}

		public CHistogramRenderer(string strFilename)
		{
			bool _err_handled_ = false;
			try
			{
				// Same as the two-argument constructor, with a null delegate.
				Module1.TraceThrowExceptionFailure(Initialize(strFilename, null));
				_err_handled_ = true;
			}
			finally
			{
				if (!_err_handled_)
				{
					this.Dispose(true);
				}
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				try
				{
				}
				finally { base.Dispose(true); }
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
