/*
 * Video device for one camera model. It forwards its settings to CVideoDevice with the sixth base
 * argument fixed at 0, then pauses before construction finishes.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Linq.Expressions;

namespace Talmevel.Media
{
	public class CLifeCamStudioDevice : CVideoDevice
	{
		public CLifeCamStudioDevice(string f_strDeviceID,
			int f_lOverrideFrameTimes,
			Int32 f_lMaxPixels,
			[MarshalAs(UnmanagedType.U1)]
			bool f_fScaleBandwidth,
			Int32 f_lDeviceOperationTimeoutMs,
			[MarshalAs(UnmanagedType.U1)]
			bool f_fPreferMJPG,
			[MarshalAs(UnmanagedType.U1)]
			bool f_fUseTalmevelMJPGDecompressor,
			[MarshalAs(UnmanagedType.U1)]
			bool f_fIgnoreAspectRatio) : base(f_strDeviceID, f_lOverrideFrameTimes, f_lMaxPixels, f_fScaleBandwidth, f_lDeviceOperationTimeoutMs, 0, f_fPreferMJPG, f_fUseTalmevelMJPGDecompressor, f_fIgnoreAspectRatio)
		{
			// Stays false if the pause or the trace call throws, in which case the object disposes
			// itself before the exception leaves the constructor.
			bool _err_handled_ = false;
			try
			{
				// Calls Module1.Sleep with 2000, which blocks the constructing thread before the
				// constructor returns.
				Module1.Sleep(2000);
				Module1.TraceThrowExceptionFailure(0);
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
	}
}
