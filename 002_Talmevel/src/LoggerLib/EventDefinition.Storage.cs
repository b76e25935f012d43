/*
 * Declares the storage events as static read-only fields of the partial EventDefinition class.
 * Each field pairs a numeric id with a message template and a Severity. The plain EventDefinition
 * fields take untyped arguments, while the generic ones fix the count and types of their arguments
 * through their type parameters. Ids in this file run from 14001 to 14043 without gaps, so the
 * next event added here would take 14044. Each template marks the values it needs with numbered
 * placeholders.
 */
using System;
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the sync content stores and S3 helpers (014), ids 14001..14999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// The GetObject events come in pairs: the WithoutRetry variant is a Warning and the plain
        /// one is an Error, and both take the object as {0}. The same Warning and Error split holds
        /// for the local-path pair at 14003 and 14004 and for the copy and delete pairs further
        /// down.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_GetObject_Stream_Exception =
            new EventDefinition(14001, "Could not open S3 object {0}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_GetObjectWithoutRetry_Stream_Exception =
            new EventDefinition(14002, "Opening S3 object {0} failed.", Severity.Warning);
        /// <summary>
        /// {0} is the object and {1} the local file path, in that order in both this event and
        /// 14004.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_GetObject_LocalPath_Exception =
            new EventDefinition(14003, "Could not download S3 object {0} to {1}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_GetObjectWithoutRetry_LocalPath_Exception =
            new EventDefinition(14004, "Downloading S3 object {0} to {1} failed.", Severity.Warning);
        /// <summary>
        /// Only an Error form exists for the metadata read; no WithoutRetry counterpart is declared
        /// here.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_GetObjectInfo_Exception =
            new EventDefinition(14005, "Could not read the metadata of S3 object {0}.", Severity.Error);
        /// <summary>
        /// The int type argument is the object count at which listing stopped, written as {1} after
        /// the folder {0}. For example, ("media/", 500) reads "Listing media/ stopped at 500
        /// objects, the most one listing returns."
        /// </summary>
        public static readonly EventDefinition<string, int> ContentStore_EnumerateSubFolder_MaxResultsExceeded =
            new EventDefinition<string, int>(14006, "Listing {0} stopped at {1} objects, the most one listing returns.", Severity.Warning);
        /// <summary>
        /// {1} carries the recursive flag of the listing that failed.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_EnumerateSubFolder_Exception =
            new EventDefinition(14007, "Could not list S3 folder {0} (recursive: {1}).", Severity.Error);
        /// <summary>
        /// Only this copy event carries a status, as {2}; the general-exception form at 14009 has
        /// the same two paths without it.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_InnerCopyObjectWithoutRetry_AmazonS3Exception =
            new EventDefinition(14008, "Copying S3 object {0} to {1} failed with status {2}.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_InnerCopyObjectWithoutRetry_Exception =
            new EventDefinition(14009, "Copying S3 object {0} to {1} failed.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_InnerCopyObject_Exception =
            new EventDefinition(14010, "Could not copy S3 object {0} to {1}.", Severity.Error);
        /// <summary>
        /// The single-request and multi-part copy failures are both Warnings. 14012 adds the byte
        /// size as {2} and is the only copy event that carries a size.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_SinglePartCopyObject_Exception =
            new EventDefinition(14011, "Copying S3 object {0} to {1} in one request failed.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_MultiPartCopyObject_Exception =
            new EventDefinition(14012, "Copying S3 object {0} to {1} ({2} bytes) in parts failed.", Severity.Warning);
        /// <summary>
        /// The three strings are the source folder, the target folder and the key of the one object
        /// that was not copied.
        /// </summary>
        public static readonly EventDefinition<string, string, string> ContentStore_CopyFolder_ObjectCopyFailed =
            new EventDefinition<string, string, string>(14013, "Copying folder {0} to {1}: object {2} was not copied.", Severity.Warning);
        public static readonly EventDefinition<string, string> ContentStore_DeleteFolder_ObjectKeyDeleteFailure =
            new EventDefinition<string, string>(14014, "Deleting folder {0}: object {1} was not deleted.", Severity.Warning);
        /// <summary>
        /// The Exception is the first type argument and so fills {0}, which the template places at
        /// the end; {1} is the object key. Swapping the arguments would put the key after
        /// "failed:".
        /// </summary>
        public static readonly EventDefinition<Exception, string> Amazon_S3_CombineCopyPart_Exception =
            new EventDefinition<Exception, string>(14015, "Copying S3 object {1} as a part of a combined object failed: {0}", Severity.Error);
        public static readonly EventDefinition Amazon_S3_CombineObjects_Exception =
            new EventDefinition(14016, "Could not combine S3 objects {0} into {1}.", Severity.Error);
        /// <summary>
        /// The four placeholders are the object, the access window, the content disposition and the
        /// cache control, in that order.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_GetPresignedUrl_Exception =
            new EventDefinition(14017, "Could not presign a URL for S3 object {0} (access window {1}, content disposition {2}, cache control {3}).", Severity.Error);
        /// <summary>
        /// The placeholders appear out of order: {1} is the local file, {0} the object key and {2}
        /// the bucket. Arguments therefore go key, path, bucket.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_PutObject_LocalPath_Exception =
            new EventDefinition(14018, "Could not upload {1} to S3 object {0} in bucket {2}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_PutObject_Stream_Exception =
            new EventDefinition(14019, "Could not upload a stream to S3 object {0}.", Severity.Error);
        /// <summary>
        /// {2} follows "{1}." with no space, so the third string must carry any separator itself.
        /// With an empty third argument, ("a.mp4", 00:00:42, "") gives "Storing a.mp4 took
        /// 00:00:42."
        /// </summary>
        public static readonly EventDefinition<string, TimeSpan, string> ContentStore_PutObject_LongDuration =
            new EventDefinition<string, TimeSpan, string>(14020, "Storing {0} took {1}.{2}", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_DeleteObject_Exception =
            new EventDefinition(14021, "Could not delete S3 object {0}.", Severity.Error);
        /// <summary>
        /// {1} adds a parenthesised detail, unlike 14023, which names only the object.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_DeleteObjectWithoutRetry_AmazonS3Exception =
            new EventDefinition(14022, "Deleting S3 object {0} failed ({1}).", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_DeleteObjectWithoutRetry_Exception =
            new EventDefinition(14023, "Deleting S3 object {0} failed.", Severity.Warning);
        /// <summary>
        /// {1} is the version and {0} the object, so the version appears first in the text but is
        /// the second argument.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_DeleteObjectVersion_Exception =
            new EventDefinition(14024, "Could not delete version {1} of S3 object {0}.", Severity.Error);
        /// <summary>
        /// Unlike the other WithoutRetry events, this one is an Error and has no placeholders.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_DeleteObjectVersionsBatchWithoutRetry_Exception =
            new EventDefinition(14025, "A batch delete of S3 object versions failed.", Severity.Error);
        /// <summary>
        /// The ContentStoreValidator events all begin with {0} as the store name. 14026 and 14027
        /// label the size as KB and the rate as KB/s, so values must be in those units before they
        /// are passed.
        /// </summary>
        public static readonly EventDefinition ContentStoreValidator_PutObject =
            new EventDefinition(14026, "{0} store: stored file as {1} in {2} ({3} KB, {4} KB/s).", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_PutObject2 =
            new EventDefinition(14027, "{0} store: stored stream as {1} in {2} ({3} KB, {4} KB/s).", Severity.Info);
        /// <summary>
        /// The SourceDidNotExist forms are Warnings, while the successful copies, moves and deletes
        /// are Info. 14030 and 14031 differ from 14028 and 14029 only in copying into another
        /// store.
        /// </summary>
        public static readonly EventDefinition ContentStoreValidator_CopyObject_SourceDidNotExist =
            new EventDefinition(14028, "{0} store: {1} was not copied to {2}; it does not exist.", Severity.Warning);
        public static readonly EventDefinition ContentStoreValidator_CopyObject =
            new EventDefinition(14029, "{0} store: copied {1} to {2}.", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_CopyObject_SourceDidNotExist2 =
            new EventDefinition(14030, "{0} store: {1} was not copied to {2} in another store; it does not exist.", Severity.Warning);
        public static readonly EventDefinition ContentStoreValidator_CopyObjectToOtherContentStore =
            new EventDefinition(14031, "{0} store: copied {1} to {2} in another store.", Severity.Info);
        /// <summary>
        /// Deleting an object that is already gone is logged as Info, not as a Warning.
        /// </summary>
        public static readonly EventDefinition ContentStoreValidator_DeleteObject_AlreadyDeleted =
            new EventDefinition(14032, "{0} store: {1} was already gone.", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_DeleteObject_Deleted =
            new EventDefinition(14033, "{0} store: deleted {1}.", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_MoveObject_SourceDidNotExist2 =
            new EventDefinition(14034, "{0} store: {1} was not moved to {2}; it does not exist.", Severity.Warning);
        public static readonly EventDefinition ContentStoreValidator_MoveObject =
            new EventDefinition(14035, "{0} store: moved {1} to {2}.", Severity.Info);
        /// <summary>
        /// {1} is a count of objects, {2} the source folder and {3} the target; 14037 and 14038
        /// follow the same count-then-folders order.
        /// </summary>
        public static readonly EventDefinition ContentStoreValidator_CopyFolder =
            new EventDefinition(14036, "{0} store: copied {1} objects from folder {2} to {3}.", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_DeleteObject_ObjectsDeleted =
            new EventDefinition(14037, "{0} store: deleted {1} objects of folder {2}.", Severity.Info);
        public static readonly EventDefinition ContentStoreValidator_MoveFolder =
            new EventDefinition(14038, "{0} store: moved {1} objects from folder {2} to {3}.", Severity.Info);
        /// <summary>
        /// {1} names the source objects, {2} the combined object and {3} a tag printed after it.
        /// </summary>
        public static readonly EventDefinition ContentStoreValidator_CombineObjects =
            new EventDefinition(14039, "{0} store: combined {1} into {2} (tag {3}).", Severity.Info);
        /// <summary>
        /// The meeting integration log events are generic with typed string arguments, and {0} is
        /// the directory or file path.
        /// </summary>
        public static readonly EventDefinition<string> MeetingIntegrationLogClient_GetFoldersInDirectory_Exception =
            new EventDefinition<string>(14040, "Could not list the meeting integration log folders in {0}.", Severity.Error);
        /// <summary>
        /// {0} is the directory and {1} the file, even though the text names the file first. A
        /// parse failure is a Warning because the file is only skipped.
        /// </summary>
        public static readonly EventDefinition<string, string> MeetingIntegrationLogClient_GetLogsInDirectory_FileParse_Exception =
            new EventDefinition<string, string>(14041, "Meeting integration log {1} in {0} could not be read and was skipped.", Severity.Warning);
        public static readonly EventDefinition<string> MeetingIntegrationLogClient_GetLogsInDirectory_Exception =
            new EventDefinition<string>(14042, "Could not read the meeting integration logs in {0}.", Severity.Error);
        public static readonly EventDefinition<string> MeetingIntegrationLogClient_WriteLogToLocation_Exception =
            new EventDefinition<string>(14043, "Could not write the meeting integration log {0}.", Severity.Error);
    }
}
