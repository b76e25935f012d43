/*
 * Generates a JSON schema for the heartbeat response with PublicDocumentationSchemaGenerator
 * registered as a schema processor. It checks that ExtendedConfiguration gets a description and
 * that UploadApiEndpoint is left out of its nested schema.
 */
using NJsonSchema;
using NJsonSchema.Generation;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class PublicSchemaTests
    {
        [Fact]
        public void Generator_DocumentsAndHidesPropertiesAsTheModelSays()
        {
            var settings = new JsonSchemaGeneratorSettings();
            settings.SchemaProcessors.Add(new PublicDocumentationSchemaGenerator());

            JsonSchema schema = JsonSchema.FromType<RemoteRecorderHeartbeatResponse>(settings);

            Assert.StartsWith("Extended configuration for the client.", schema.ActualProperties["ExtendedConfiguration"].Description);
            // ActualSchema follows the property's reference to the nested type's own schema.
            var extended = schema.ActualProperties["ExtendedConfiguration"].ActualSchema;
            Assert.False(extended.ActualProperties.ContainsKey("UploadApiEndpoint"));
        }
    }
}
