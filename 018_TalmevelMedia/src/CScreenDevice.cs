/*
 * Screen capture device that reports its stored frame interval as the current one.
 */
namespace Talmevel.Media
{
	public class CScreenDevice : CRecordableDevice
	{
		long m_rtFrameInterval;

		// overridden members
		override public long GetCurrentFrameInterval()
		{
			return m_rtFrameInterval;
		}
	}
}
