/*
 * Checks that values survive the program's wire formats: an object round-tripped through its
 * compressed container and the serializer, a JSON request body parsed into a type, and an archival
 * session whose storage footprints exceed the 32-bit range.
 */
using System;
using Newtonsoft.Json;
using Talmevel.Server.Services;
using Talmevel.Server.Services.JsonNET;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Contracts
{
    public class WirePayloadTests
    {
        [Fact]
        public void CompressedObjectContainer_GivesBackTheObjectItCompressed()
        {
            // A 4000-character label of one repeated letter compresses well, which is why the
            // container must come out between 1 and 2000 bytes.
            var preset = new ServerPreset { SessionGroupID = Guid.NewGuid(), SessionGroupLabel = new string('x', 4000), CaptureSystemAudio = true };

            CompressedObjectContainer<ServerPreset> container = preset;
            Assert.InRange(container.CompressedBits.Length, 1, 2000);
            // 0x1f 0x8b are the gzip magic bytes, so the container holds gzip data.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { container.CompressedBits[0], container.CompressedBits[1] });

            // The container goes out as a string and comes back, and the cast unwraps the preset
            // from it.
            var copy = (ServerPreset)TalmevelSerializer.Deserialize<CompressedObjectContainer<ServerPreset>>(TalmevelSerializer.StringSerialize(container));
            Assert.Equal(preset, copy);
            Assert.True(copy.CaptureSystemAudio);
            // PrimarySettings is never set here, so this checks that its default values survive
            // the trip too.
            Assert.Equal(preset.PrimarySettings.MaxVideoBitrate, copy.PrimarySettings.MaxVideoBitrate);
        }

        [Fact]
        public void JsonRequestBody_ParsesItsBodyIntoTheAskedType()
        {
            var body = new JsonRequestBody("{\"Action\":\"Object_Deleted\",\"Machine\":\"rec-01\",\"UserId\":\"42\"}");
            LogEntryParameters parameters = body.ParseBody<LogEntryParameters>();
            // Argument is missing from the JSON and stays null.
            Assert.Equal(("Object_Deleted", "rec-01", "42", null), (parameters.Action, parameters.Machine, parameters.UserId, parameters.Argument));
            // Truncated JSON throws some subtype of JsonException.
            Assert.ThrowsAny<JsonException>(() => new JsonRequestBody("{\"Action\":").ParseBody<LogEntryParameters>());
        }

        [Fact]
        public void ArchivalSession_KeepsStorageFootprintsPastTwoGigabytes()
        {
            // Both footprints are above int.MaxValue (2147483647), so they fit only in 64-bit
            // fields.
            var session = new Talmevel.Data.ArchivalSession(1, Guid.NewGuid(), Guid.NewGuid(), true, true, true, true, true, "Lecture", null, default, Guid.NewGuid(), false,
                3000000000, 5000000000, null, false, false, true, false, null, null, null, null, null, null, null, null, default, default,
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

            var copy = TalmevelSerializer.Deserialize<Talmevel.Data.ArchivalSession>(TalmevelSerializer.StringSerialize(session));
            Assert.Equal((3000000000L, 5000000000L), (copy.FrontendStorageFootprint, copy.BackendStorageFootprint));
        }
    }
}
