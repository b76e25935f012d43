/*
 * Describes a failed content store request by its code, message, resource and request id.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class Error
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Resource { get; set; }
        public string RequestId { get; set; }
    }
}
