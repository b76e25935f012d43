/*
 * Contract kind: Production = 0 is the default, and Trial = 1.
 */
namespace Talmevel.Data
{
    public enum ContractType
    {
        Production = 0,
        Trial = 1
    }
}
