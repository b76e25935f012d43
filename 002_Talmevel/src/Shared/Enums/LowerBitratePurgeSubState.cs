/*
 * Sub-states of a lower-bitrate purge with explicit integer values, grouped by name prefix into
 * valid, in-progress, completed, invalid and failed outcomes.
 */
namespace Talmevel.Shared.Enums
{
    public enum LowerBitratePurgeSubState
    {
        /// <summary>
        /// Numbering starts at 1, so an unset or default value of 0 matches no named member.
        /// </summary>
        Valid = 1,
        Processing = 2,
        Completed = 3,
        Invalid_SessionNotMediaPackaged = 4,
        Invalid_DeliveryEncodeMissing = 5,
        Invalid_NoStreamWithMultipleBitrates = 6,
        Invalid_Stream_UnknownHighestBitrate = 7,
        Invalid_Stream_DetectionResultInvalid = 8,
        Invalid_Stream_NonPositiveEndTick = 9,
        Invalid_Stream_BitrateTooLow = 10,
        Invalid_Stream_FileMissingInS3 = 11,
        Invalid_JobCollision = 12,

        Failed_GetSessionData = 13,
        Failed_DatabasePurge = 14,
        Failed_ContentStorePurge = 15,
        Failed_UnknownFailure = 16,

        /// <summary>
        /// Values 17 to 21 follow the Failed_ group, so a state's group comes from its prefix, not
        /// its numeric range.
        /// </summary>
        Invalid_Stream_DuplicateCasingInS3 = 17,

        Completed_NoPurgableFiles = 18,

        Invalid_SessionDataMissing = 19,
        Invalid_SessionIsCheapCopied = 20,
        Invalid_Stream_MissingCheapCopyMediaFiles = 21,
    }
}
