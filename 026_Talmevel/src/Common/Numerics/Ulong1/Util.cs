/*
 * Defines decimal scale constants for thousand, million and billion as ulong.
 */
namespace Talmevel.Common.Numerics.Ulong1
{
	public class Util
	{
		public static readonly ulong Kilo = 1000;
		public static readonly ulong Mega = Kilo * Kilo;
		public static readonly ulong Giga = Kilo * Mega;
	}
}
