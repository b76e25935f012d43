/*
 * Kinds of approval action, with explicit numbers zero through four.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ApprovalActionType
    {
        Request = 0,
        Cancel = 1,
        Clear = 2,
        Approve = 3,
        Reject = 4,
    }
}
