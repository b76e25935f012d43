/*
 * AVI renderer that stores the given file name as its name. If that step throws, the constructor
 * disposes the half-built object, and disposal passes straight to CRenderer.
 */
using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CAVIRenderer : CRenderer
	{
		public CAVIRenderer(string f_strFilename)
		{
			bool _err_handled_ = false;
			try
			{
				this.m_strName = f_strFilename;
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

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				base.Dispose(true);
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
