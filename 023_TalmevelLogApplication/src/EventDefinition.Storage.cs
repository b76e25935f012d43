/*
 * Declares the log events of the content stores in three id ranges, listed by range: 33001 up for
 * the contract extension methods, 34001 up for the S3 and Glacier client helpers, and 32001 up for
 * the async stores. The generic definitions fix the argument types in placeholder order. Several
 * templates use their placeholders out of textual order, so it is the argument's position, not its
 * place in the sentence, that decides where a value lands. The System import supplies Exception
 * and TimeSpan.
 */
using System;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the content stores: the contracts and extension methods (033, ids 33001..), the S3 and Glacier client
    /// helpers (034, ids 34001..) and the async content stores (032, ids 32001..). The sync stores (014) log through
    /// LoggerLib (Talmevel.LoggerLib.EventDefinition.Storage.cs, ids 14001..).
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// Like most events here, {0} comes first as the store label written before "store:".
        /// </summary>
        public static readonly EventDefinition ContentStoreExtensionMethods_CopyFolderToLocalPath =
            new EventDefinition(33001, "{0} store: copied {1} objects of folder {2} to {3}.", Severity.Info);
        public static readonly EventDefinition ContentStoreExtensionMethods_CopyLocalPathToFolder =
            new EventDefinition(33002, "{0} store: copied {1} files of {2} to folder {3}.", Severity.Info);
        /// <summary>
        /// Ten arguments whose order differs from the text: {2} copied, {3} total, {4} skipped, {5}
        /// and {6} copied and total bytes, {7} skipped bytes, {8} source and {9} target. For
        /// example, ("S3", "job1", 8, 10, 2, 800, 1000, 200, "a", "b") reads "copied 8 of 10
        /// objects (800 of 1000 bytes), skipped 2 (200 bytes), from a to b".
        /// </summary>
        public static readonly EventDefinition<string, string, long, long, long, long, long, long, string, string> ContentStoreExtensionMethods_CopyFolderToContentStore =
            new EventDefinition<string, string, long, long, long, long, long, long, string, string>(33003,
                "{0} store: folder copy {1}: copied {2} of {3} objects ({5} of {6} bytes), skipped {4} ({7} bytes), from {8} to {9}.", Severity.Info);

        /// <summary>
        /// 34001 and 34003 are the same warning for the S3 and Glacier clients. The text names
        /// three places that gave no region before the fallback was used.
        /// </summary>
        public static readonly EventDefinition S3ClientHelpers_RegionFallback =
            new EventDefinition(34001, "No region in the content store arguments, the profile or the instance metadata; the S3 client uses the fallback region.", Severity.Warning);
        /// <summary>
        /// The text lists the credential sources tried after the missing profile: access keys, then
        /// machine credentials.
        /// </summary>
        public static readonly EventDefinition<string> S3ClientHelpers_ProfileNotFound =
            new EventDefinition<string>(34002, "AWS profile '{0}' was not found or holds no credentials; trying access keys, then machine credentials.", Severity.Warning);
        public static readonly EventDefinition GlacierClientHelpers_RegionFallback =
            new EventDefinition(34003, "No region in the content store arguments, the profile or the instance metadata; the Glacier client uses the fallback region.", Severity.Warning);

        /// <summary>
        /// A missing access key id (32001) and a missing secret key (32002) are both warnings.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_EmptyContentStoreUsername =
            new EventDefinition(32001, "The S3 content store arguments have no access key id.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_EmptyContentStorePassword =
            new EventDefinition(32002, "The S3 content store arguments have no secret access key.", Severity.Warning);
        /// <summary>
        /// Each operation here with a WithoutRetry variant logs that variant at Warning and the
        /// plain one at Error: 32003/32004, 32005/32006 and 32009 against 32010 and 32011.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_GetObject_Stream_Exception =
            new EventDefinition(32003, "Could not open S3 object {0}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_GetObjectWithoutRetry_Stream_Exception =
            new EventDefinition(32004, "Opening S3 object {0} failed.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_GetObject_LocalPath_Exception =
            new EventDefinition(32005, "Could not download S3 object {0} to {1}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_GetObjectWithoutRetry_LocalPath_Exception =
            new EventDefinition(32006, "Downloading S3 object {0} to {1} failed.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_GetObjectInfo_Exception =
            new EventDefinition(32007, "Could not read the metadata of S3 object {0}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_EnumerateSubFolder_Exception =
            new EventDefinition(32008, "Could not list S3 folder {0} (recursive: {1}).", Severity.Error);
        public static readonly EventDefinition Amazon_S3_InnerCopyObject_Exception =
            new EventDefinition(32009, "Could not copy S3 object {0} to {1}.", Severity.Error);
        /// <summary>
        /// {2} is the status of the S3 exception; 32011 covers other exceptions during the same
        /// copy.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_InnerCopyObjectWithoutRetry_AmazonS3Exception =
            new EventDefinition(32010, "Copying S3 object {0} to {1} failed with status {2}.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_InnerCopyObjectWithoutRetry_Exception =
            new EventDefinition(32011, "Copying S3 object {0} to {1} failed.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_SinglePartCopyObject_Exception =
            new EventDefinition(32012, "Copying S3 object {0} to {1} in one request failed.", Severity.Warning);
        /// <summary>
        /// {2} is the object size in bytes, carried only by the multi-part copy. 32012 covers the
        /// single-request copy.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_MultiPartCopyObject_Exception =
            new EventDefinition(32013, "Copying S3 object {0} to {1} ({2} bytes) in parts failed.", Severity.Warning);
        /// <summary>
        /// The Exception is argument {0} but is printed at the end of the text, after the part's
        /// source in {1}.
        /// </summary>
        public static readonly EventDefinition<Exception, string> Amazon_S3_CombineCopyPart_Exception =
            new EventDefinition<Exception, string>(32014, "Copying S3 object {1} as a part of a combined object failed: {0}", Severity.Error);
        public static readonly EventDefinition Amazon_S3_CombineObjects_Exception =
            new EventDefinition(32015, "Could not combine S3 objects {0} into {1}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_GetPresignedUrl_Exception =
            new EventDefinition(32016, "Could not presign a URL for S3 object {0} (access window {1}, content disposition {2}, cache control {3}).", Severity.Error);
        public static readonly EventDefinition<string, string> Amazon_S3_PutTags_Exception =
            new EventDefinition<string, string>(32017, "Could not tag S3 object {0} with {1}.", Severity.Warning);
        /// <summary>
        /// Two ints follow the object key in {0}: the restore tier in {1} and the number of days in
        /// {2}.
        /// </summary>
        public static readonly EventDefinition<string, int, int> Amazon_S3_BeginObjectRestoreFromColdStorage_Exception =
            new EventDefinition<string, int, int>(32018, "Could not restore S3 object {0} from cold storage (tier {1}, {2} days).", Severity.Error);
        /// <summary>
        /// The local file {1} is named before the key {0} in the text, with the bucket in {2}.
        /// </summary>
        public static readonly EventDefinition Amazon_S3_PutObject_LocalPath_Exception =
            new EventDefinition(32019, "Could not upload {1} to S3 object {0} in bucket {2}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_PutObject_Stream_Exception =
            new EventDefinition(32020, "Could not upload a stream to S3 object {0}.", Severity.Error);
        public static readonly EventDefinition Amazon_S3_DeleteObject_Exception =
            new EventDefinition(32021, "Could not delete S3 object {0}.", Severity.Error);
        /// <summary>
        /// Version {1} is named before object {0}. A missing version is a Warning, while the other
        /// delete failures, 32021 and 32023, are errors.
        /// </summary>
        public static readonly EventDefinition<string, string> Amazon_S3_DeleteObjectVersion_NotFound =
            new EventDefinition<string, string>(32022, "Version {1} of S3 object {0} was not found.", Severity.Warning);
        public static readonly EventDefinition Amazon_S3_DeleteObjectVersionsBatch_Exception =
            new EventDefinition(32023, "Some objects of a batch delete in bucket {0} were not deleted.", Severity.Error);
        /// <summary>
        /// Takes the stored item in {0} and the elapsed TimeSpan in {1}, logged as a warning.
        /// </summary>
        public static readonly EventDefinition<string, TimeSpan> ContentStore_PutObject_LongDuration =
            new EventDefinition<string, TimeSpan>(32024, "Storing {0} took {1}.", Severity.Warning);
        public static readonly EventDefinition<string, string, string> ContentStore_CopyFolder_ObjectCopyFailed =
            new EventDefinition<string, string, string>(32025, "Copying folder {0} to {1}: object {2} was not copied.", Severity.Warning);
        public static readonly EventDefinition<string> AsyncContentStoreBase_DeleteFoldersInternal_Failed =
            new EventDefinition<string>(32026, "Could not delete folders {0}.", Severity.Error);
        /// <summary>
        /// The UNC store's combine reports a missing source (32027) apart from a failure while
        /// appending (32028).
        /// </summary>
        public static readonly EventDefinition UNC_CombineObject_NoSource =
            new EventDefinition(32027, "Combining objects: source {0} does not exist.", Severity.Error);
        public static readonly EventDefinition UNC_CombineObject_Exception =
            new EventDefinition(32028, "Combining objects: appending {0} to {1} failed.", Severity.Error);
        /// <summary>
        /// The sources arrive as a string array in {1}, with the target in {2} and a tag in {3}.
        /// </summary>
        public static readonly EventDefinition<string, string[], string, string> AsyncContentStoreValidator_CombineObjects =
            new EventDefinition<string, string[], string, string>(32029, "{0} store: combined {1} into {2} (tag {3}).", Severity.Info);
        public static readonly EventDefinition<string, long, string, string> AsyncContentStoreValidator_CopyFolder =
            new EventDefinition<string, long, string, string>(32030, "{0} store: copied {1} objects from folder {2} to {3}.", Severity.Info);
        public static readonly EventDefinition<string, string, string> AsyncContentStoreValidator_CopyObject =
            new EventDefinition<string, string, string>(32031, "{0} store: copied {1} to {2}.", Severity.Info);
        public static readonly EventDefinition<string, string, string> AsyncContentStoreValidator_CopyObjectFailed =
            new EventDefinition<string, string, string>(32032, "{0} store: {1} was not copied to {2}.", Severity.Warning);
        /// <summary>
        /// Placeholders run {0}, {2}, {3}, {1} in the text: {0} is this store, {2} and {3} the
        /// object and its target, and {1} the other store named at the end. For example, ("S3",
        /// "UNC", "a/x", "b/x") reads "S3 store: copied a/x to b/x in the UNC store." 32034 uses
        /// the same order.
        /// </summary>
        public static readonly EventDefinition<string, string, string, string> AsyncContentStoreValidator_CopyObjectToOther =
            new EventDefinition<string, string, string, string>(32033, "{0} store: copied {2} to {3} in the {1} store.", Severity.Info);
        public static readonly EventDefinition<string, string, string, string> AsyncContentStoreValidator_CopyObjectToOtherFailed =
            new EventDefinition<string, string, string, string>(32034, "{0} store: {2} was not copied to {3} in the {1} store.", Severity.Warning);
        public static readonly EventDefinition<string, long, string> AsyncContentStoreValidator_DeleteFolder =
            new EventDefinition<string, long, string>(32035, "{0} store: deleted {1} objects of folder {2}.", Severity.Info);
        public static readonly EventDefinition<string, string> AsyncContentStoreValidator_DeleteObject =
            new EventDefinition<string, string>(32036, "{0} store: deleted {1}.", Severity.Info);
        public static readonly EventDefinition<string, string> AsyncContentStoreValidator_DeleteObjectFailed =
            new EventDefinition<string, string>(32037, "{0} store: {1} was not deleted.", Severity.Warning);
        public static readonly EventDefinition<string, string> AsyncContentStoreValidator_DeleteObjects =
            new EventDefinition<string, string>(32038, "{0} store: deleted {1}.", Severity.Info);
        /// <summary>
        /// {2} lists what remained after deleting {1}, logged as a Warning beside the Info of a
        /// full delete in 32038.
        /// </summary>
        public static readonly EventDefinition<string, string, string> AsyncContentStoreValidator_DeleteObjects_Partial =
            new EventDefinition<string, string, string>(32039, "{0} store: deleting {1} left {2}.", Severity.Warning);
        public static readonly EventDefinition<string, long, string, string> AsyncContentStoreValidator_MoveFolder =
            new EventDefinition<string, long, string, string>(32040, "{0} store: moved {1} objects from folder {2} to {3}.", Severity.Info);
        public static readonly EventDefinition<string, string, string> AsyncContentStoreValidator_MoveObject =
            new EventDefinition<string, string, string>(32041, "{0} store: moved {1} to {2}.", Severity.Info);
        public static readonly EventDefinition<string, string, string> AsyncContentStoreValidator_MoveObjectFailed =
            new EventDefinition<string, string, string>(32042, "{0} store: {1} was not moved to {2}.", Severity.Warning);
        /// <summary>
        /// {2} is the duration as a TimeSpan. {3} and {4} are longs holding the size in KB and the
        /// rate in KB/s, so any fraction of either is gone before formatting.
        /// </summary>
        public static readonly EventDefinition<string, string, TimeSpan, long, long> AsyncContentStoreValidator_PutObject =
            new EventDefinition<string, string, TimeSpan, long, long>(32043, "{0} store: stored {1} in {2} ({3} KB, {4} KB/s).", Severity.Info);
    }
}
