/*
 * Groups task type Guids under named kinds and converts between the two. Each kind is a static
 * TaskKind field with a name, a kind Guid parsed from a string constant, and its type Guids.
 * AllTaskKinds finds these fields by reflection, and two dictionaries built from it map kind ids
 * to type arrays and each type id back to its kind. ConvertKindsToTypes uses both maps, and all of
 * them are built during static initialization in declaration order.
 */
namespace Talmevel.Tasks.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TypeIds = Talmevel.Tasks.Common.TaskTypeIds;

    public class TaskKind
    {
        public string Name { get; }
        public Guid Id { get; }
        public Guid[] Types { get; }

        /// <summary>
        /// The constructor is private, so the static fields below are the only instances the maps
        /// can see.
        /// </summary>
        private TaskKind(string name, Guid id, Guid[] types)
        {
            this.Name = name;
            this.Id = id;
            this.Types = types;
        }

        /// <summary>
        /// Expands kind ids into their task type ids and passes every other Guid through unchanged
        /// as a type id. For example, { IdGuid.SlidePackaging, X }, where X is no kind id, yields {
        /// TypeIds.SlidePackaging, TypeIds.SlidePackagingCore, X } with kindsFound { SlidePackaging
        /// }.
        /// </summary>
        public static Guid[] ConvertKindsToTypes(IEnumerable<Guid> ids, out IEnumerable<TaskKind> kindsFound)
        {
            var kinds = new List<TaskKind>();
            // A null input gives an empty array and no kinds, and an empty input reaches the same
            // result through the query below.
            if (ids == null)
            {
                kindsFound = Enumerable.Empty<TaskKind>();
                return new Guid[0];
            }

            // Distinct drops repeats, such as a kind id passed together with one of its own types.
            var taskTypes = ids
                .SelectMany(
                    (guid) =>
                    {
                        if (TaskKind.KindToTaskMap.TryGetValue(guid, out var types))
                        {
                            // The kind object is found through its first type, which TaskToKindMap
                            // maps back to this same kind; a kind id listed twice in the input is
                            // added to kinds twice.
                            kinds.Add(TaskToKindMap[types[0]]);
                            return types;
                        }
                        else
                        {
                            return new[] { guid };
                        }
                    })
                .Distinct()
                .ToArray();

            // This must follow the ToArray above, because the lambda fills kinds only while the
            // query is enumerated.
            kindsFound = kinds.ToArray();
            return taskTypes;
        }

        #region string ids
        // This is for readability when logging tasks
        internal class IdString
        {
            /// <summary>
            /// IdGuid parses each constant into the kind's Guid, so the string and Guid forms of a
            /// kind id stay equal; text that is not a valid Guid makes that parse throw.
            /// </summary>
            public const string UnisonEncode = "1124B855-4589-499F-82FA-57EBFF286DC8";
            public const string SlidePackaging = "78EF2708-20ED-41D5-95D6-DECF827E94B4";
            public const string MediaPackaging = "82B1E0E3-F57B-4C77-BE48-3A04C38EC86C";
            public const string ViewerEncode = "C5A2E7B4-8A76-4E6E-BD6F-1C5F69ABDF7C";
            public const string FastPathViewerEncode = "CA699F54-37F5-4BED-8B27-74B4852F49D6";
            public const string PodcastEncode = "753E9758-2E52-4212-83B8-28645ED799DA";
            public const string TransferUpload = "30589F71-536E-4B02-BC49-2B50BA337934";
            public const string EmbedTranscript = "A3A1DADF-73FA-4D89-A341-5BCD83EA0A1B";
            public const string CompleteUpload = "4E0353B1-FE7D-40F9-B7B9-886F3F6EB576";
            public const string ConvertToOnDemand = "0418EB25-4CFC-42FB-904F-07B759694929";
            public const string Ocr = "64674C80-5F12-4836-8BE9-674B199ED087";
        }
        #endregion

        #region guid ids

        // This is for readability when logging tasks
        internal class IdGuid
        {
            // Set equal to IdString's values for readability
            public static Guid UnisonEncode = new Guid(IdString.UnisonEncode);
            public static Guid SlidePackaging = new Guid(IdString.SlidePackaging);
            public static Guid MediaPackaging = new Guid(IdString.MediaPackaging);
            public static Guid ViewerEncode = new Guid(IdString.ViewerEncode);
            public static Guid FastPathViewerEncode = new Guid(IdString.FastPathViewerEncode);
            public static Guid PodcastEncode = new Guid(IdString.PodcastEncode);
            public static Guid TransferUpload = new Guid(IdString.TransferUpload);
            public static Guid EmbedTranscript = new Guid(IdString.EmbedTranscript);
            public static Guid CompleteUpload = new Guid(IdString.CompleteUpload);
            public static Guid ConvertToOnDemand = new Guid(IdString.ConvertToOnDemand);
            public static Guid Ocr = new Guid(IdString.Ocr);
        }

        #endregion

        /// <summary>
        /// ConvertKindsToTypes looks a kind back up by the first type in its array, and a type
        /// listed under two kinds makes building TaskToKindMap throw.
        /// </summary>
        public static TaskKind UnisonEncode = new TaskKind(
            "UnisonEncode",
            IdGuid.UnisonEncode,
            new Guid[]{ TypeIds.UnisonEncode, TypeIds.MediaImportCore, TypeIds.IntegrationMediaImportCore }
        );

        public static TaskKind SlidePackaging = new TaskKind(
            "SlidePackaging",
            IdGuid.SlidePackaging,
            new Guid[]{ TypeIds.SlidePackaging, TypeIds.SlidePackagingCore }
        );

        public static TaskKind MediaPackaging = new TaskKind(
            "MediaPackaging",
            IdGuid.MediaPackaging,
            new Guid[]{ TypeIds.MediaPackaging, TypeIds.MediaPackagingCore }
        );

        public static TaskKind ViewerEncode = new TaskKind(
            "ViewerEncode",
            IdGuid.ViewerEncode,
            new Guid[] { TypeIds.ViewerEncode, TypeIds.ViewerEncodeCore }
        );

        public static TaskKind FastPathViewerEncode = new TaskKind(
            "FastPathViewerEncode",
            IdGuid.FastPathViewerEncode,
            new Guid[] { TypeIds.FastPathViewerEncode, TypeIds.FastPathViewerEncodeCore }
        );

        public static TaskKind PodcastEncode = new TaskKind(
            "PodcastEncode",
            IdGuid.PodcastEncode,
            new Guid[] { TypeIds.PodcastEncode, TypeIds.PodcastEncodeCore }
        );

        public static TaskKind TransferUpload = new TaskKind(
            "TransferUpload",
            IdGuid.TransferUpload,
            new Guid[] { TypeIds.TransferUpload, TypeIds.TransferUploadCore }
        );

        public static TaskKind EmbedTranscript = new TaskKind(
            "EmbedTranscript",
            IdGuid.EmbedTranscript,
            new Guid[] { TypeIds.EmbedTranscript, TypeIds.EmbedTranscriptCore }
        );

        public static TaskKind CompleteUpload = new TaskKind(
            "CompleteUpload",
            IdGuid.CompleteUpload,
            new Guid[] { TypeIds.CompleteUpload, TypeIds.CompleteUploadCore }
        );

        public static TaskKind ConvertToOnDemand = new TaskKind(
            "ConvertToOnDemand",
            IdGuid.ConvertToOnDemand,
            new Guid[] { TypeIds.ConvertToOnDemand, TypeIds.ConvertToOnDemandCore }
        );

        public static TaskKind Ocr = new TaskKind(
            "Ocr",
            IdGuid.Ocr,
            new Guid[] { TypeIds.OCR, TypeIds.OcrCore }
        );

        /// <summary>
        /// GetFields with no binding flags returns public fields, static ones included, and the
        /// type filter keeps only the TaskKind fields, so a public static TaskKind field is enough
        /// to register a kind. The Lazy caches the deferred query rather than a list, so each
        /// enumeration repeats the reflection. A kind field declared below the map properties would
        /// still be null when they are built.
        /// </summary>
        public static Lazy<IEnumerable<TaskKind>> AllTaskKinds =
            new Lazy<IEnumerable<TaskKind>>(() => typeof(TaskKind)
            .GetFields()
            .Where(fi => fi.FieldType == typeof(TaskKind))
            .Select(fi => fi.GetValue(null))
            .Cast<TaskKind>());

        /// <summary>
        /// ToDictionary throws on a repeated kind Id. KindToTaskMap reads Value in its initializer,
        /// so this map is built while the type initializes, and any exception surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static Lazy<Dictionary<Guid, Guid[]>> lazyKindToTaskMap =
            new Lazy<Dictionary<Guid, Guid[]>>(() => TaskKind.AllTaskKinds.Value.ToDictionary(kind => kind.Id, kind => kind.Types));

        /// <summary>
        /// |Key|Value|
        /// |---|---|
        /// |Kind Guid|Task Type Guids|
        /// </summary>
        public static IDictionary<Guid, Guid[]> KindToTaskMap { get; } = lazyKindToTaskMap.Value;

        /// <summary>
        /// Flattens each kind into one pair per type, so each type Guid maps to the kind that lists
        /// it, and a type under two kinds makes ToDictionary throw. Like the map above, it is
        /// forced during type initialization.
        /// </summary>
        private static Lazy<IDictionary<Guid, TaskKind>> lazyTaskToKindMap =
            new Lazy<IDictionary<Guid, TaskKind>>(() => TaskKind
            .AllTaskKinds
            .Value
            .SelectMany(kind => kind.Types.Select(type => new { Kind = kind, Type = type }))
            .ToDictionary(kv => kv.Type, kv => kv.Kind));

        /// <summary>
        /// |Key|Value|
        /// |---|---|
        /// |Task Type Guid|Task Kind|
        /// </summary>
        public static IDictionary<Guid, TaskKind> TaskToKindMap { get; } = lazyTaskToKindMap.Value;
    }
}
