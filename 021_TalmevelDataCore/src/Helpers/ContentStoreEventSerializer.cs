using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Talmevel.Common;

namespace Talmevel.Data.Core.Helpers
{
    /// <summary>
    /// Writes a header object followed by the value as two top-level JSON documents in one stream,
    /// and keeps only the property names registered per type in the contract resolver.
    /// </summary>
    public class ContentStoreEventSerializer<T> : IContentStoreEventSerializer<T>
    {
        public ContentStoreEventSerializer(IEnumerable<(Type type, IEnumerable<string> fields)> serializationHeaders)
        {
            // The first entry seeds the resolver, so an empty sequence cannot be accepted; a
            // duplicate type makes AddProps throw because PropertySets uses Dictionary.Add.
            ChkArg.IsNotNullOrEmpty(serializationHeaders, nameof(serializationHeaders) + " should not be empty");

            var (type, fields) = serializationHeaders.First();
            this.ContractResolver = new SelectedPropertiesContractResolver(type, fields);
            foreach (var (t, f) in serializationHeaders.Skip(1))
            {
                ContractResolver.AddProps(t, f);
            }

            // Also serialize the header's own properties
            ContractResolver.AddProps(typeof(Header), HEADER_FIELDS);

            // The header records the field list of the first entry, the serialized type itself; the
            // loop above uses its own variables and leaves fields as it was.
            SerializationHeader = new Header()
            {
                Version = VERSION,
                Fields = new List<string>(fields)
            };
        }

        private readonly SelectedPropertiesContractResolver ContractResolver;
        private static readonly string VERSION = "1.0";
        /// <summary>
        /// Taken from Header by reflection so that adding a property to Header also serializes it
        /// without editing a list.
        /// </summary>
        private static readonly string[] HEADER_FIELDS = typeof(Header).GetProperties().Select(i => i.Name).ToArray();
        private readonly Header SerializationHeader;

        /// <summary>
        /// Header entry which contains a version and metadata about the serialized contents.
        /// Metadata is dependent on the impl for serializing and may just describe what fields are serialized
        /// For updated formats, its best practice to first deserialize the header before deserializing the file in general
        /// </summary>
        private class Header
        {
            public string Version { get; set; }

            public List<string> Fields { get; set; }
        }

        /// <summary>
        /// Normally JsonTextWriter completely mucks up your formatting for newlines after top-level arrays.
        /// Add some additional newlines after arrays. We'll parse this out later.
        /// </summary>
        private class NewlineAfterArrayEntryJsonWriter : JsonTextWriter
        {
            public NewlineAfterArrayEntryJsonWriter(TextWriter tw) : base(tw)
            {
            }

            /// <summary>
            /// Puts a newline after every closed object, including each array element, so the
            /// output can later be scanned line by line.
            /// </summary>
            public override void WriteEndObject()
            {
                base.WriteEndObject();
                base.WriteWhitespace(Environment.NewLine);
            }
        }

        /// <summary>
        /// Resolves each registered type to exactly its listed properties; a type that is not
        /// registered resolves to no properties at all.
        /// </summary>
        public class SelectedPropertiesContractResolver : DefaultContractResolver
        {
            public SelectedPropertiesContractResolver(Type type, IEnumerable<string> props)
            {
                PropertySets = new Dictionary<Type, List<string>>();
                AddProps(type, new List<string>(props));
            }

            public readonly Dictionary<Type, List<string>> PropertySets;

            public void AddProps(Type type, IEnumerable<string> props)
            {
                PropertySets.Add(type, new List<string>(props));
                // Resolving eagerly means a misspelled property name throws here in the
                // constructor rather than at the first serialize call.
                ResolveContract(type);
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var unfilteredProperties = base.CreateProperties(type, memberSerialization);

                // only serializer properties we specifically ask for
                var filteredProperties = new List<JsonProperty>();
                List<string> props;
                if (PropertySets.TryGetValue(type, out props))
                {
                    foreach (var prop in unfilteredProperties)
                    {
                        if (props.Contains(prop.PropertyName))
                        {
                            // Clears Ignored so a listed property is written even when it carries
                            // an ignore attribute.
                            prop.Ignored = false;
                            filteredProperties.Add(prop);
                        }
                    }

                    // A count mismatch means at least one requested name has no matching property,
                    // for example three names asked for and two found.
                    if (props.Count != filteredProperties.Count)
                    {
                        throw new Exception($"Unable to resolve all specified property names. Type: {type.Name}, Expected: {String.Join(",", props)}, Resolved: {String.Join(",", filteredProperties)}");
                    }
                }

                return filteredProperties;
            }
        }

        public void Serialize(Stream stream, T values)
        {
            // using a newline after arrays so we can scan the text for those newlines later.
            // JsonWriter will trim any whitespace at the end of the underlying textwriter, so we can't
            // append newlines at the end ourselves, hence the NewlineAfterArrayEntryJsonWriter
            using (var sw = new StreamWriter(stream, Encoding.UTF8, 4096, true))
            using (JsonWriter writer = new NewlineAfterArrayEntryJsonWriter(sw))
            {
                var serializer = new JsonSerializer()
                {
                    ContractResolver = ContractResolver
                };
                // Header must go first; Deserialize reads it before the payload and checks its
                // version.
                serializer.Serialize(writer, this.SerializationHeader);
                serializer.Serialize(writer, values);
            }
        }

        /// <summary>
        /// Currently doesn't actually deserialize a uarchive. Just a single object with a header.
        /// </summary>
        public T Deserialize(Stream stream)
        {
            using (var sr = new StreamReader(stream, Encoding.UTF8, false, 4096, true))
            using (JsonReader reader = new JsonTextReader(sr))
            {
                // Needed because the stream holds two top-level JSON values, the header and the
                // payload.
                reader.SupportMultipleContent = true;
                var deserializer = new JsonSerializer()
                {
                    ContractResolver = ContractResolver
                };

                var header = deserializer.Deserialize<Header>(reader);
                // Only an exact version string match is accepted; any other value throws before
                // the payload is read.
                if (header.Version != this.SerializationHeader.Version)
                {
                    throw new Exception("Unexpected version read in serialization header: " + header.Version);
                }

                // Detect end of JSON value
                reader.Read();

                return deserializer.Deserialize<T>(reader);
            }
        }
    }
}
