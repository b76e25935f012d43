/*
 * Abstract base for device settings helpers, with only an empty constructor.
 */
namespace Talmevel.Media
{
	internal abstract class CDeviceSettingsHelper
	{
		public CDeviceSettingsHelper()
		{
		}
	}
}
