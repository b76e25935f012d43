/*
 * Table-of-contents entry kinds, scopes and loop modes; edition-like kinds are negative, and
 * PingPong's 3 equals Forward and Reverse combined.
 */
namespace Talmevel.Media.Composition.Discovery
{
	public enum TocEntryType
	{
		Angle = -3,
		Version = -2,
		Edition = -1,
		Invalid = 0,
		Title = 1,
		Track = 2,
		Chapter = 3,
	}

	public enum TocScope
	{
		Global = 0x00000001,
		Current = 0x00000002,
	}

	public enum TocLoopType
	{
		None = 0,
		Forward = 0x00000001,
		Reverse = 0x00000002,
		PingPong = 0x00000003,
	}
}
