/*
 * Contract billing plans with explicit values; Unknown = 0 is the default.
 */
namespace Talmevel.Data
{
    public enum ContractBillingPlan
    {
        Unknown = 0,
        EducationOld = 1,
        EducationNew = 2,
        Enterprise = 3
    }
}
