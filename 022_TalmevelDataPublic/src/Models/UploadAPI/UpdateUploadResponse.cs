/*
 * An empty reply to an upload update whose error constructor hands an APIError to the base.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class UpdateUploadResponse : UploadAPIResponse
    {
        public UpdateUploadResponse()
        {

        }

        public UpdateUploadResponse(APIError error) : base(error)
        {
        }
    }
}
