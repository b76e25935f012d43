using System.Threading.Tasks;
using System.Linq;
using System.Reflection;
using Talmevel.Data.Public.Attributes;
using System.Collections.Generic;
using NJsonSchema;
using NJsonSchema.Generation;
using Namotion.Reflection;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// This class can be used as a processor for the NJsonSchema
    /// JSON schema generator (http://jsonschema.net/).  It looks for any
    /// Description or Exclude attributes in the target object.  If a Description
    /// attribute exists the property's Description is updated with the value
    /// of the Description attribute. If an exclude attribute exists and has
    /// been explicitly set to true the property is removed from the schema.
    /// This class can be passed to the NSwag.Annotations.JsonSchema4Attribute
    /// attribute as the value of the SchemaProcessorType parameter.
    ///
    /// for example:
    /// [JsonSchema4(SchemaProcessorType=typeof(Talmevel.Data.Public.PublicDocumentationSchemaGenerator))]
    /// </summary>
    public class PublicDocumentationSchemaGenerator : ISchemaProcessor
    {
        /// <summary>
        /// Process the schema adding documentation from [PublicModelDocumentation]
        /// attributes and removing properties whose [PublicModelDocumentation]
        /// attribute excludes them from documentation.
        /// </summary>
        /// <param name="context">NJsonSchema schema generator context.</param>
        public void Process(SchemaProcessorContext context)
        {
            // Removals are collected and applied after the scan, so the property dictionary is not
            // changed while attributes are still being matched against it.
            var removeProperties = new List<JsonSchemaProperty>();
            // Only properties declared on this exact type are read. Attributes on inherited
            // properties are not applied in this pass.
            foreach (var item in context.Type.GetTypeInfo().DeclaredProperties)
            {
                // Attributes are matched by type name, including base type names, and then cast.
                // The cast assumes that any match really is this
                // PublicModelDocumentationAttribute.
                var descriptionSettings = item.GetCustomAttributes()
                    .Where(a => a.GetType().IsAssignableToTypeName(nameof(PublicModelDocumentationAttribute), TypeNameStyle.Name))
                    .Select(a => (PublicModelDocumentationAttribute)a)
                    .ToList();

                foreach (var setting in descriptionSettings)
                {
                    // The attribute's Name, not the CLR property name, is the schema key. A name
                    // that matches no schema property is skipped without error.
                    if (context.Schema.ActualProperties.ContainsKey(setting.Name))
                    {
                        JsonSchemaProperty field = context.Schema.ActualProperties[setting.Name];

                        if (setting.ExcludeFromDocumentation)
                        {
                            removeProperties.Add(field);
                        }
                        else
                        {
                            // A null Description on the attribute replaces whatever description
                            // the generator had already set.
                            field.Description = setting.Description;
                        }
                    }
                }
            }

            foreach (var p in removeProperties)
            {
                // Properties is keyed by name, so a name collected twice is removed once and the
                // second removal does nothing.
                context.Schema.Properties.Remove(p.Name);
            }
        }
    }
}
