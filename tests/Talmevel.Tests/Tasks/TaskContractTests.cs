using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Talmevel.Common.Media;
using Talmevel.Media.Composition.MediaImport;
using Talmevel.Tasks.Common;
using Xunit;

namespace Talmevel.Tests.Tasks
{
    public class TaskContractTests
    {
        [Fact]
        public void BackendRole_FindsRolesByNameAndTaskType_AndTaskKindExpandsKindsIntoTaskTypes()
        {
            Assert.Same(BackendRole.Ocr, BackendRole.GetRoleFromName("backend-ocr-core"));
            // Names match whatever their case, as the two spellings here show.
            Assert.Same(BackendRole.RtjLegacy, BackendRole.GetRoleFromName("Backend-RTJ"));
            Assert.Same(BackendRole.Ocr, BackendRole.GetRoleFromTaskType(TaskType.OcrCore));
            Assert.True(BackendRole.TryGetRoleByTaskTypeId(TaskTypeIds.MediaImportCore, out var role));
            Assert.Same(BackendRole.MediaImport, role);
            // An unknown name throws instead of returning null.
            Assert.Throws<Talmevel.Common.ChkExpectException>(() => BackendRole.GetRoleFromName("Backend-Nothing-Core"));

            // The kind id expands into OCR and OcrCore; NullCore is kept and the repeated OcrCore
            // is dropped; kinds lists only the kinds expanded.
            var types = TaskKind.ConvertKindsToTypes(new[] { TaskKind.Ocr.Id, TaskTypeIds.NullCore, TaskTypeIds.OcrCore }, out var kinds);
            Assert.Equal(new[] { TaskTypeIds.OCR, TaskTypeIds.OcrCore, TaskTypeIds.NullCore }, types);
            Assert.Equal(new[] { TaskKind.Ocr }, kinds);
        }

        [Fact]
        public void TaskServiceResultTranslator_MapsResultsAndStatusCodes_AndRefusesUnmappedOnes()
        {
            Assert.Equal(TaskServiceResult.Success, HttpStatusCode.OK.ToTaskServiceResult());
            Assert.Equal(HttpStatusCode.Conflict, TaskServiceResultTranslator.ToHttpStatusCode(TaskServiceResult.DbRetryableFailure));
            // The mapping is not one-to-one: DbRetryableFailure goes out as Conflict, but Conflict
            // comes back as SqlTransientFailure.
            Assert.Equal(TaskServiceResult.SqlTransientFailure, HttpStatusCode.Conflict.ToTaskServiceResult());
            // InvalidCredentials round-trips to InvalidParameter.
            Assert.Equal(TaskServiceResult.InvalidParameter, TaskServiceResultTranslator.ToHttpStatusCode(TaskServiceResult.InvalidCredentials).ToTaskServiceResult());
            // A status code with no result throws.
            Assert.Throws<ArgumentException>(() => HttpStatusCode.Forbidden.ToTaskServiceResult());
            // The service's WCF results have no status code.
            Assert.Throws<ArgumentException>(() => TaskServiceResultTranslator.ToHttpStatusCode(TaskServiceResult.Locked));
        }

        [Fact]
        public void MediaImportFastpathConfiguration_TryLoadFromJson_KeepsDefaultsForAbsentKeys_AndRefusesBadJson()
        {
            Assert.True(MediaImportFastpathConfiguration.TryLoadFromJson("{ \"MaxWidth\": 3840, \"VideoProfiles\": [\"main\", \"hi10p\"] }", out var configuration));
            Assert.Equal(3840, configuration.MaxWidth);
            // 1200 and "aac" are the defaults kept for keys absent from the JSON.
            Assert.Equal(1200, configuration.MaxHeight);
            Assert.Equal(new[] { "aac" }, configuration.AudioCodecs);
            // A profile tag that does not parse is left out.
            Assert.Equal(new[] { VideoCodecProfile.Main }, configuration.VideoCodecProfiles().ToArray());

            // Broken JSON gives false and a null configuration, not an exception.
            Assert.False(MediaImportFastpathConfiguration.TryLoadFromJson("{ \"MaxWidth\": ", out var broken));
            Assert.Null(broken);
            // Whitespace-only input is refused as well.
            Assert.False(MediaImportFastpathConfiguration.TryLoadFromJson(" ", out _));
        }

        [Fact]
        public void FfmpegConfig_InTaskMetadataJson_NamesEachBuildByItsMemberName()
        {
            // The task metadata carries the ffmpeg builds by name (StringEnumConverter); a second name for a build must not leak into it.
            var json = JsonConvert.SerializeObject(FfmpegConfig.Default);
            // The exact string pins the member names written into the metadata.
            Assert.Equal("{\"EncodingVersion\":\"Standard4_2_2\",\"TalmevelVersion\":\"Talmevel4_3_2\"}", json);
            Assert.Equal(FfmpegConfig.Default, JsonConvert.DeserializeObject<FfmpegConfig>(json));
        }
    }
}
