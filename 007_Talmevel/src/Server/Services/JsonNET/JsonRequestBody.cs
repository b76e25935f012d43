/*
 * Holds a raw JSON request body and deserializes it with Json.NET on demand; each ParseBody call
 * parses the string afresh into the requested type.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Talmevel.Server.Services.JsonNET
{
    [DataContract]
    public class JsonRequestBody
    {
        public string Body { get; }

        public JsonRequestBody(string jsonBodyString)
        {
            Body = jsonBodyString;
        }

        public T ParseBody<T>()
        {
            return JsonConvert.DeserializeObject<T>(Body);
        }
    }
}
