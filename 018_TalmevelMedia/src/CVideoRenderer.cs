/*
 * Video renderer holding an audio renderer filter pointer. Disposal releases resources, then
 * CRenderer disposal runs in a finally block.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CVideoRenderer : CRenderer
	{
		protected unsafe IBaseFilter* m_pAudioRenderer;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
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
