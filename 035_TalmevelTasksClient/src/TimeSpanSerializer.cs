/*
 * Serializes RestSharp request bodies and deserializes response content with Json.NET and
 * TimeSpanJsonConverter, so TimeSpan values use that converter's format in both directions.
 */
using System.IO;
using Newtonsoft.Json;
using Talmevel.Serialization;
using RestSharp;
using RestSharp.Serializers;
using RestSharp.Deserializers;

namespace Talmevel.Tasks.Client
{
    public class TimeSpanSerializer : ISerializer, IDeserializer
    {
        public static TimeSpanSerializer Instance { get; set; } = new TimeSpanSerializer();

        public string ContentType
        {
            get { return "application/json"; }
            // Assignments are ignored, so the content type is always "application/json".
            set { }
        }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, new TimeSpanJsonConverter());
        }

        public T Deserialize<T>(IRestResponse response)
        {
            using (var reader = new StringReader(response.Content))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), TimeSpanJsonConverter.Instance);
            }
        }
    }
}
