namespace Talmevel.Data.Public.Models.UploadAPI
{
    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Response of calling the WriteToContentStore API
    /// </summary>
    public class WriteToContentStoreResponse
    {
    }
}
