/*
 * Base for capture devices. It holds the graph builder, the media control, seeking and event
 * interfaces, tees, the device filter, an image buffer and sample trackers, and it inherits the
 * renderer list from CRendererTargetBase. Static ListDevices enumerates capture devices, and the
 * system audio lookup picks the first audio renderer found. Disposal releases native resources and
 * then disposes the renderers.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Windows.Threading;

namespace Talmevel.Media
{
	public partial class CRecordableDevice : CRendererTargetBase
	{
		/// <summary>
		/// Public, static and not readonly, so any code can change it, and the change applies to
		/// every instance.
		/// </summary>
		public static int WM_GRAPHEVENT = 1124;

		protected unsafe IGraphBuilder* m_pGraph;
		protected unsafe ICaptureGraphBuilder2* m_pBuilder;
		protected unsafe IMediaControl* MediaControl;
		protected unsafe IMediaSeeking* MediaSeeking;
		protected unsafe IMediaEventEx* MediaEvent;
		protected unsafe IVideoPreview* m_pVideoPreview;
		protected VideoPreviewTypeCLR m_videoPreviewType;
		protected unsafe IBaseFilter* m_pTeeAudio;
		protected unsafe IBaseFilter* m_pTeeVideo;
		protected unsafe IBaseFilter* m_pDevice;
		protected unsafe IImageGrabberBuffer* m_pImageBuffer;
		protected unsafe IAMDroppedFrames* m_pDropFrames;
		protected unsafe ISampleTimeSanitizationWorker* m_pSampleSanitizer;
		protected unsafe ISampleTrackerFilter** m_ppSampleTrackers;

		protected int m_lDeviceOperationTimeoutMs;

		uint m_dwGraphRegister;
		protected RecordableDeviceDescription m_pAudioDeviceDescription;

		/// <summary>
		/// Builds a new list on each call, with video input devices first and audio input devices
		/// after them, so callers can rely on that order.
		/// </summary>
		public static List<RecordableDeviceDescription> ListDevices()
		{
			List<RecordableDeviceDescription> listRet = new List<RecordableDeviceDescription>();

			listRet.AddRange(Module1.GetDevicesForCategory(Module1.CLSID_VideoInputDeviceCategory));
			listRet.AddRange(Module1.GetDevicesForCategory(Module1.CLSID_AudioInputDeviceCategory));

			return listRet;
		}

		/// <summary>
		/// Returns whatever description is stored, which may be null if none was set.
		/// </summary>
		public virtual RecordableDeviceDescription GetPrimaryAudioSource()
		{
			return m_pAudioDeviceDescription;
		}

		public virtual RecordableDeviceDescription GetSystemAudioSource()
		{
			List<RecordableDeviceDescription> listSystemAudioSources = Module1.GetDevicesForCategory(
				Module1.CLSID_AudioRendererCategory);

			// Returns null when no audio renderer device exists, so callers must check the result
			// before using it.
			if (listSystemAudioSources.Count > 0)
			{
				// Only the first enumerated entry is used, even when several audio renderers
				// exist.
				return listSystemAudioSources[0];
			}

			return null;
		}

		[HandleProcessCorruptedStateExceptions]
		unsafe protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					// The finally block makes renderer disposal in the base class run even when
					// ReleaseResources throws.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
