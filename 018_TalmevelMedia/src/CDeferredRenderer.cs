/*
 * Renderer holding video and audio tee filter pointers, both null at construction. Disposal
 * releases resources and then calls the CRenderer disposal in a finally block, so it runs even if
 * the release throws.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CDeferredRenderer : CRenderer
	{
		protected unsafe IBaseFilter* m_pTeeVideo;
		protected unsafe IBaseFilter* m_pTeeAudio;

		public unsafe CDeferredRenderer()
		{
			m_pTeeVideo = null;
			m_pTeeAudio = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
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
