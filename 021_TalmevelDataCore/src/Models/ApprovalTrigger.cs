/*
 * Reasons an approval evaluation was started, each with an explicit number from 0 to 17; Unknown
 * (0) is the default value of an uninitialized field of this type.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ApprovalTrigger
    {
        Unknown = 0,
        UpdateApprovalStateCalled = 1,
        BroadcastCreated = 2,
        ApprovalsEnabled = 3,
        DeliveryEdited = 4,
        EventTargetDeleted = 5,
        StreamDeleted = 6,
        SessionMoved = 7,
        SessionMerged = 8,
        SessionIsBroadcast = 9,
        CaptionsUploaded = 10,
        FinalizeRecording = 11,
        Copy = 12,
        UnisonEncode = 13,
        UnisonPackage = 14,
        PdfUploaded = 15,
        TestCode = 16,
        ThumbnailChanged = 17,
    }
}
