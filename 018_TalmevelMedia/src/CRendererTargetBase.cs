/*
 * Base for objects that own renderers. AddRenderer appends to a shared list, and Dispose(true)
 * disposes each non-null renderer and then empties the list.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Media
{
	public abstract class CRendererTargetBase : IDisposable
	{
		protected readonly List<CRenderer> m_lstRenderers = new List<CRenderer>();

		public CRendererTargetBase()
		{
		}

		public virtual void AddRenderer(CRenderer f_pRenderer)
		{
			// Performs no null or duplicate check. A null entry is skipped at disposal, but a
			// renderer added twice gets disposed twice.
			m_lstRenderers.Add(f_pRenderer);
		}

		protected virtual void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				foreach (CRenderer pRenderer in m_lstRenderers)
				{
					if (pRenderer != null)
					{
						pRenderer.Dispose();
					}
				}

				// Clearing the list makes a later Dispose call find nothing left to dispose.
				m_lstRenderers.Clear();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
