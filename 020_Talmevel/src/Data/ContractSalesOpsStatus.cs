/*
 * Sales operations status of a contract; InProgress = 0 is the default.
 */
namespace Talmevel.Data
{
    public enum ContractSalesOpsStatus
    {
        InProgress = 0,
        Completed = 1,
        Canceled = 2
    }
}
