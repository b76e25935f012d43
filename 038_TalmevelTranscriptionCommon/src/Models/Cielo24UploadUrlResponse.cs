/*
 * The Newtonsoft attribute maps the JSON property "upload_url" onto UploadUrl when reading a
 * response.
 */
using Newtonsoft.Json;

namespace Talmevel.Transcription.Common.Models
{
    public class Cielo24UploadUrlResponse
    {
        [JsonProperty(PropertyName = "upload_url")]
        public string UploadUrl;
    }
}
