using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CVideoDevice : CRecordableDevice, IDeviceSettings
	{
		bool m_bHasCrossbar;
		int m_lOverrideFrameTimes;
		int m_lMaxPixels;
		bool m_bScaleBandwidth;
		int m_fBandwidthWasScaled;
		/// <summary>
		/// Native media type for the current format, owned by this device.
		/// </summary>
		unsafe _AMMediaType* m_pmtCurrFormat;
		int m_lResolutionDetectionLimitOverride;

		// indicates whether the talmevel mjpg decompressor should be used
		bool m_fUseTalmevelMJPGDecompressor;

		// indicates whether the talmevel mjpg decompressor should be used and the filter graph
		// should be set up to prefer mjpg whenever possible
		bool m_fPreferMJPG;

		// indicates whether we should ignore aspect ratio, so we select the proper source size
		bool m_fIgnoreAspectRatio;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				// The finally block keeps base disposal running even if this class's release
				// throws.
				try
				{
					ReleaseResources();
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
