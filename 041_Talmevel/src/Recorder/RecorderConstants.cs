using System.Windows.Input;
using System.Windows.Forms;	// required for keys

namespace Talmevel.Recorder
{
	/// <summary>
	/// Static class with constants for the new recorder. Initialization is limited.
	/// It is recommended that no "dynamic" settings go here, such as file names
	/// </summary>
	public class RecorderConstants
	{
		// General heartbeat constant(s)
		public const int heartbeatTimerShutdownSecs = 15;
		/// <summary>
		/// Shutdown and repair limits are in seconds.
		/// </summary>
		public const int deviceMonitorTimerShutdownSecs = 10;

		public const int repairerThreadShutdownSecs = 5;
		public const int maxRepairTimeSecs = 10;

		// F keys
		public const Keys recordKey = Keys.F8;
		/// <summary>
		/// Hotkeys are used with no modifier, so a bare F8, F9 or F10 press triggers them.
		/// </summary>
		public const Keys pauseKey = Keys.F9;
		public const Keys stopKey = Keys.F10;

		// Modifier keys
		public const ModifierKeys modifierKeys = ModifierKeys.None;
	}
}
