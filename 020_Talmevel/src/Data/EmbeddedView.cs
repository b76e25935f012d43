/*
 * Embedded view modes with explicit values; None = 0 is the default.
 */
namespace Talmevel.Data
{
	public enum EmbeddedView
	{
		None	= 0,
		Full	= 1,
		Mini	= 2,
		Nav		= 3
	}
}
