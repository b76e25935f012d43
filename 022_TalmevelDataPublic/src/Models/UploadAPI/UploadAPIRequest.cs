namespace Talmevel.Data.Public.Models.UploadAPI
{
    using Newtonsoft.Json;
    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Represents a API request. All requests derive from this class.
    /// Note this class doesn't have the hash field that you get back from the login action: 
    /// hashes are full of dashes which are not valid class names for proto buffers and the like.
    /// Since we're not using them now, just left them out.
    /// </summary>
    public class UploadAPIRequest
    {
        /// <summary>
        /// Converts the request to its JSON representation.
        /// </summary>
        /// <returns> A JSON-formatted string representing the API request. </returns>
        public override string ToString()
        {
            // This serializes the runtime type, so a derived request's own properties appear in
            // the JSON even though this method is declared on the base class.
            return JsonConvert.SerializeObject(this);
        }
    }
}
