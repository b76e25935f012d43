/*
 * Optimization providers: Kollective is 0, the default value, and Hive is 1.
 */
namespace Talmevel.Data
{
    public enum OptimizationProviders
    {
        Kollective = 0,
        Hive = 1
    }
}
