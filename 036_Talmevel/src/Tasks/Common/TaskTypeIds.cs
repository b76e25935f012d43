/*
 * Holds one fixed Guid per background task kind as static readonly fields. TaskType reads them by
 * name, while TaskTypeHelpers and AllTypeIds read them by reflection. The Guid constructor parses
 * each literal when the class is first initialized, so a malformed string would throw there and
 * surface as a TypeInitializationException on first use of any member. TaskTypeHelpers builds
 * dictionaries keyed by these values from every public field, so each value must be unique and
 * every public field must be a Guid. AllTypeIds collects the Guid fields once, on first use, and
 * returns that same list on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// These TaskType UUIDs should match python-side values as defined in worker_v2/protocol/task.py
    /// </summary>
    public static class TaskTypeIds
    {
        #region task_types
        /// <summary>
        /// A constant added here joins AllTypeIds and the TaskTypeHelpers name and description
        /// maps. It does not join TaskType.AllTypes, which needs its own field in TaskType before
        /// Parse or ParseId can find it.
        /// </summary>
        public static readonly Guid BulkCopy = new Guid("E9DA9CD7-3DA1-40E8-8400-C756BC989098");
        /// <summary>
        /// No TaskType is named BulkProvisioning; the TaskType that uses this id is
        /// LmsFolderProvisioning. TaskTypeHelpers.TaskTypeNames still maps this id to
        /// BulkProvisioning, because it takes its names from these field names.
        /// </summary>
        public static readonly Guid BulkProvisioning = new Guid("62BA48F8-D1C5-4FB6-89C1-955D162C455F");
        public static readonly Guid CompleteUpload = new Guid("C6572C65-1670-4A4C-B162-3D3A72889B09");
        /// <summary>
        /// Letter case in the literal does not matter. The Guid constructor ignores it and Guid
        /// equality compares values, so lower-case entries like this one match their TaskType just
        /// as upper-case ones do.
        /// </summary>
        public static readonly Guid Copy = new Guid("1b535a55-869f-4571-8f03-6e75d84ed2de");
        public static readonly Guid CopyFile = new Guid("21F39DDE-9D33-433A-BBDE-7E79AFC034E3");
        public static readonly Guid ConvertToOnDemand = new Guid("65739A5A-08BE-448A-BAB3-1914AD21D0C6");
        public static readonly Guid DeleteBroadcastFiles = new Guid("68A9ABA2-2BC8-4727-852D-39C24AE95D63");
        public static readonly Guid DeleteEncodings = new Guid("7974E568-E758-4D17-AEC6-10E3ED24512D");
        public static readonly Guid DeleteUpload = new Guid("2BBD2E12-8B76-4E87-B9AA-131C19242C4A");
        public static readonly Guid EmbedTranscript = new Guid("7886EBFE-FABB-4D4E-A2FF-C9073739C644");
        public static readonly Guid DeleteSession = new Guid("d7d1db67-67f1-43b5-bab9-c865e2ece92c");
        public static readonly Guid ExternalContextsForUser = new Guid("9A30716D-6886-4EC6-AE24-C3F6ED37A8B2");
        public static readonly Guid FastPathViewerEncode = new Guid("6FC8AFFF-6D99-4A27-A7DC-83972A115CD2");
        public static readonly Guid HumanTranscription = new Guid("32ea191b-2718-4fa0-9b94-433755e61c9b");
        public static readonly Guid LegacyRecorderUpload = new Guid("4653131B-3AA3-4D65-97ED-472637C91F91");
        /// <summary>
        /// MachineTranscription3 and MachineTranscription4 are distinct ids, each with its own
        /// TaskType field. Neither has a Core counterpart in this class.
        /// </summary>
        public static readonly Guid MachineTranscription3 = new Guid("de1cca53-2476-4723-a9f6-820378ca3066");
        public static readonly Guid MachineTranscription4 = new Guid("2F3A2A0B-28C1-4E77-B9EA-82F01BD52F3F");
        public static readonly Guid MediaPackaging = new Guid("03475304-E5DE-4EBB-AC02-04B011013A8D");
        public static readonly Guid Merge = new Guid("f4622532-bc67-4e91-b98a-3a86abfcaee5");
        public static readonly Guid OCR = new Guid("93BEA86E-21A7-4A41-934D-FFB58FF65726");
        public static readonly Guid PodcastEncode = new Guid("56222A4D-6DBE-4607-9652-FDD94C7544D7");
        public static readonly Guid RetentionExecute = new Guid("B4CF796A-2D8A-42D6-8033-7467580DD5BC");
        public static readonly Guid RetentionUpdate = new Guid("C5B8E9B5-0D58-4DBE-B4A2-3E229B0229F9");
        public static readonly Guid SendCommentNotification = new Guid("E02684A6-60B2-442A-BE0C-AD20018369E1");
        public static readonly Guid SendEmail = new Guid("B99C68F0-98C5-4f17-B443-6ED22EBD7C18");
        public static readonly Guid SlidePackaging = new Guid("569B1050-C57D-4917-B693-61973422F45A");
        public static readonly Guid StatsReportGenerator = new Guid("9F95BAF2-44C9-468F-A144-14C80DC7FF29");
        public static readonly Guid TabletEncode = new Guid("027EAD9C-4A94-404D-BD72-45A3EBE6153E");
        public static readonly Guid TransferUpload = new Guid("0D3A8483-5CD7-4B5C-9081-39783DFC6B65");
        public static readonly Guid UnisonEncode = new Guid("e5c27568-406a-4ae7-850f-63923ddbf8e9");
        public static readonly Guid UnisonPackaging = new Guid("C1776EA1-F296-4C5F-8A3D-77B109DB5F72");
        public static readonly Guid ViewerEncode = new Guid("79C49367-5B50-4DF3-9975-C81A64C3E786");
        public static readonly Guid TranscriptionPodcastEncode = new Guid("F5E1964F-AE73-46D3-94FF-A976016CBFCB");
        public static readonly Guid DeleteTranscriptionFiles = new Guid("433B180A-D3E4-4121-968B-A9850116F16B");
        public static readonly Guid ZoomSessionUpload = new Guid("62e304fc-d12f-4484-bd0e-8b6341fee94d");
        public static readonly Guid LowerBitratePurge = new Guid("77A0FC38-8220-4EA7-8058-C1F93B6A9B4F");
        public static readonly Guid TranscriptionImport = new Guid("17F149AF-4D88-4C5D-BED8-AB9E01452BFA");
        public static readonly Guid CourseCopyV2 = new Guid("C13B42B6-42B6-43F5-898D-F36ACF5A21F5");
        public static readonly Guid WebexSessionUpload = new Guid("529B50D2-4FD4-4F5E-871F-7C5ECDBB88F9");
        public static readonly Guid TeamsSessionUpload = new Guid("A11DC21E-081A-497C-AB37-DCC11F09532E");
        public static readonly Guid GradebookReporting = new Guid("BDD35112-27CA-41F8-8F1A-AA1B4F849B63");
        public static readonly Guid LmsToolProvisioning = new Guid("2B42F23C-0358-4895-93BD-7AFE657EEB23");

        public static readonly Guid LmsBulkUserSync = new Guid("A738D877-E402-4D17-9D3D-0575496F9006");
        public static readonly Guid PromoteCaptions = new Guid("4728CB69-1840-4EF3-B1E6-1822404818ED");

        /// <summary>
        /// The Core ids below are separate values from their plain counterparts above.
        /// TaskTypeHelpers groups pairs such as PodcastEncode with PodcastEncodeCore so that its
        /// membership checks cover both.
        /// </summary>
        public static readonly Guid DeleteSessionCore = new Guid("9E4DC059-9AB7-489D-92FD-7211604EA194");
        public static readonly Guid PodcastEncodeCore = new Guid("D390DB34-5828-4ACE-80F2-D6EB78BABB0A");
        public static readonly Guid NullCore = new Guid("DC49E8D9-8D38-47BF-BB6A-E45BFBEC20CE");
        public static readonly Guid MediaImportCore = new Guid("D6255FFC-618F-4EE6-8EF5-45B7AB4DE113");
        public static readonly Guid SlideImportCore = new Guid("E72D279B-BE88-4E3D-8376-C8DFDF0002CB");
        public static readonly Guid SlidePackagingCore = new Guid("90EDED2C-5A44-4079-B751-F9D308DAC479");
        public static readonly Guid OcrCore = new Guid("C07AEEF8-1A34-43BC-B1C9-4D26A9FC0B23");
        public static readonly Guid ViewerEncodeCore = new Guid("3ABB8C52-F545-4F02-A5E5-265CB83CC740");
        public static readonly Guid FastPathViewerEncodeCore = new Guid("90833E24-F100-46E4-BDFD-9D161F539BAA");
        public static readonly Guid MediaPackagingCore = new Guid("A5DF12A1-8754-4F8C-96F8-CDBF37A6AB65");
        public static readonly Guid DeleteEncodingsCore = new Guid("71EEAF80-F418-403C-944A-037FAA61BBCC");
        public static readonly Guid DeleteUploadCore = new Guid("0775C731-A91E-44A1-BD78-5F9C7D2D67A1");
        public static readonly Guid DeleteBroadcastFilesCore = new Guid("8B2D1009-F5B4-4F4C-B3B6-94C15FC89679");
        public static readonly Guid DeleteTranscriptionFilesCore = new Guid("284A89F3-0582-4692-8D79-BE8CDF45559F");
        public static readonly Guid TranscriptionPodcastEncodeCore = new Guid("1B894B9F-291A-4D2B-AB4D-EE0BA0E69FA1");
        public static readonly Guid EmbedTranscriptCore = new Guid("599B04B2-CA98-4D99-BDF5-D68C4457F9E6");
        public static readonly Guid TransferUploadCore = new Guid("BA7581F2-5BFF-4BA2-A7FA-482515CABA24");
        public static readonly Guid CompleteUploadCore = new Guid("24184028-123C-4427-A594-564A42795DF7");
        public static readonly Guid ConvertToOnDemandCore = new Guid("7DA423DA-F1F3-423F-8785-444922A39641");
        /// <summary>
        /// DeleteUnisonCacheCore has no plain counterpart and appears in none of the
        /// TaskTypeHelpers id groups. Code that tests membership in those groups never matches it,
        /// though TaskType and AllTypeIds still include it.
        /// </summary>
        public static readonly Guid DeleteUnisonCacheCore = new Guid("E8F4F3AF-A320-4B63-9A32-A8BAC04E3674");
        public static readonly Guid IntegrationMediaImportCore = new Guid("A6B44A77-9842-4855-9691-AC220174EDFF");
        public static readonly Guid HumanTranscriptionCore = new Guid("13C735C6-E199-4574-8F43-3DA21E15DCCC");
        public static readonly Guid ArchiveSessionDataCore = new Guid("8EF83909-E838-4C30-96C5-FEA499D74F54");
        public static readonly Guid RestoreSessionDataCore = new Guid("B7ED67C7-CC7E-47B5-8CB6-1688A3CE02C5");
        /// <summary>
        /// AllTypeIds collects every public static Guid field regardless of position, in the order
        /// reflection returns them. That order is unspecified, so callers should not rely on
        /// declaration order.
        /// </summary>
        public static readonly Guid MergeCore = new Guid("96060A09-77B7-40A1-9551-ADFB00394086");
        #endregion

        /// <summary>
        /// Use the LazyAllTypeIds Lazy to build a list of all TaskTypeIds
        /// </summary>
        private static Lazy<IEnumerable<Guid>> LazyAllTypeIds { get; } =
            new Lazy<IEnumerable<Guid>>(() => new List<Guid>(typeof(TaskTypeIds).GetFields(
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Where(fi => fi.FieldType == typeof(Guid))
                .Select(fi => (Guid)fi.GetValue(null))));


        /// <summary>
        /// Utilizes the Lazy to return value of all task type ids
        /// </summary>
        public static IEnumerable<Guid> AllTypeIds => LazyAllTypeIds.Value;
    }
}
