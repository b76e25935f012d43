/*
 * Audio capture device holding native tee filters and a lock pointer. Disposal releases its
 * resources and then, in a finally block, lets CRecordableDevice dispose.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CAudioDevice : CRecordableDevice, IDeviceSettings
	{
		protected unsafe IBaseFilter* m_pPrimaryTeeAudio;
		protected unsafe IBaseFilter* m_pSystemTeeAudio;
		protected unsafe CCritSec* m_pStateLock;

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
