/*
 * Defines decimal multipliers for a thousand, a million and a billion as long values.
 */
using Talmevel.Common;
using System.Xml.Serialization;

namespace Talmevel.Numerics.Long1 {
  public class Util {

    public static readonly long Kilo = 1000;
    public static readonly long Mega = 1000 * 1000;
    public static readonly long Giga = 1000 * 1000 * 1000;
  }
}
