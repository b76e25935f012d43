/*
 * DV capture device with a stretched-width field. Its disposal adds no work of its own and defers
 * to CRecordableDevice.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public class CDVDevice : CRecordableDevice
	{
		int m_iStretchedWidth;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				try
				{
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
