/*
 * An empty reply to a status report whose error constructor hands an APIError to the base.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class SetStatusResponse : UploadAPIResponse
    {
        public SetStatusResponse()
        {
        }

        public SetStatusResponse(APIError error) : base(error)
        {
        }
    }
}
