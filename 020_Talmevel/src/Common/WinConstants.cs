namespace Talmevel.Common
{
	/// <summary>
	/// Constants specific to the Windows platform.
	/// </summary>
	public class WinConstants
	{
		/// <summary>
		/// We use a stupid trick to not have to wait forever to figure out the real framerate.  We just pick a high value, like
		/// 121.1 fps, and then gather data at that rate.  If the data fits into 121.1/PADDING_FRACTION fps, then we know that the
		/// real framerate is that.  This can be errant if the display switches modes while we're recording, so the user is warned
		/// to not switch modes
		/// </summary>
        public const double FrameratePaddingFactor = 1.1;
    }
}
