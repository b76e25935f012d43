/*
 * Named outcomes read from a discovery result's ResultCode, with Ok as zero.
 */
namespace Talmevel.Media.Composition.Discovery
{
	public enum DiscovererResultCode
	{
		Ok=0,
		InvalidUri,
		Error,
		TimedOut,
		Busy,
		MissingPlugins,
	}
}
