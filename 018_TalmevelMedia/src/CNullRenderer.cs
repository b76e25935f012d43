using System.Runtime.ExceptionServices;

namespace Talmevel.Media
{
	public partial class CNullRenderer : CRenderer
	{
		public CNullRenderer()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		unsafe protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				// Holds nothing of its own, so disposal goes straight to the base class.
				try
				{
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
