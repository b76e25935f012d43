/*
 * Carries one HttpApiResponseStatus value, the only property of this model.
 */
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class HttpApiResponse
    {
        public HttpApiResponseStatus ResponseStatus { get; set; }
    }
}
