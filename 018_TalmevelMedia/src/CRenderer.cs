using System;

namespace Talmevel.Media
{
	public abstract partial class CRenderer : IDisposable
	{
		/// <summary>
		/// Native DirectShow interfaces used by every renderer.
		/// </summary>
		protected unsafe IGraphBuilder* m_pGraph;
		protected unsafe ICaptureGraphBuilder2* m_pBuilder;
		protected unsafe IBaseFilter* m_pRenderer;
		protected string m_strName;
		protected uint m_dwEncodeFlags;

		/// <summary>
		/// Each concrete renderer supplies its own connection logic for f_pSource.
		/// </summary>
		public abstract unsafe int Render(IUnknown* f_pSource);

		// Allows renderer classes to register sample tracker filters so that sample times
		// can be tracked throughout the transcode (e.g. for media progress reporting)
		public virtual unsafe int RegisterSampleTrackers(ISampleTrackerFilter** f_ppSampleTrackerArray)
		{
			return 0;   // no-op by default
		}

		// Allows renderer classes to be 'started' after the graph is connected
		public virtual int PostRenderSetup()
		{
			return 0;   // No-op by default
		}

		// Allows renderers to do any post-transcode stuff like generate a thumbnail. Renderers should
		// implement this protected instead of putting these tasks in the renderers' destructors because
		// the Run method is not guaranteed to complete. The destructors would still run, and could result
		// in undefined behavior (poking a non-existent graph, for example).
		public virtual int PerformPostProcessing()
		{
			return 0;   // No-op by default
		}

		/// <summary>
		/// Resources are released only on explicit disposal. The false path does nothing at this
		/// level, so derived classes release their own state before calling up.
		/// </summary>
		protected virtual void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
