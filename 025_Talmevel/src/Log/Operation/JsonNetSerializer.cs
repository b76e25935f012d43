/*
 * Lets RestSharp write request bodies and read responses with Json.NET. OperationLogServiceClient
 * installs it through UseSerializer, so OperationRecord bodies are serialized here, and the same
 * settings object is used in both directions.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization;

namespace Talmevel.Log.Operation
{
    internal class JsonNetSerializer : IRestSerializer
    {
        /// <summary>
        /// Dates become "\/Date(...)\/" strings, the same form DataContractJsonSerializer writes,
        /// so StartTime and EndTime look alike from either sender.
        /// </summary>
        private static readonly JsonSerializerSettings SerializeSettings = new JsonSerializerSettings
        {
            // Serialize dates in the Microsoft JSON date format via JSON.NET
            DateFormatHandling = DateFormatHandling.MicrosoftDateFormat
        };

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, JsonNetSerializer.SerializeSettings);
        }

        /// <summary>
        /// Only the parameter's Value is serialized, not the Parameter wrapper.
        /// </summary>
        public string Serialize(Parameter parameter)
        {
            return JsonConvert.SerializeObject(parameter.Value, JsonNetSerializer.SerializeSettings);
        }

        public T Deserialize<T>(IRestResponse response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content, JsonNetSerializer.SerializeSettings);
        }

        public string[] SupportedContentTypes { get; } =
        {
            "application/json", "text/json", "text/x-json", "text/javascript", "*+json"
        };

        public DataFormat DataFormat { get; } = DataFormat.Json;

        public string ContentType { get; set; } = "application/json";
    }
}
