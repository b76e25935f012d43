/*
 * Industry categories numbered 0 to 5, with Unknown as the default 0.
 */
namespace Talmevel.Data
{
    public enum IndustryType
    {
        Unknown = 0,
        Education = 1,
        Corporate = 2,
        Healthcare = 3,
        NonProfit = 4,
        Government = 5
    }
}
